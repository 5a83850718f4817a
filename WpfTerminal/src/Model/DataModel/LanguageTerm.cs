/*
 * Pairs a flag image brush with a language text so a language option can be shown with its icon.
 * The brush reference and text are stored as given, with no check that either is set.
 */
using System.Windows.Media;

namespace WpfTerminal.Model.DataModel
{
    public class LanguageTerm
    {
        private ImageBrush _icoFlag;
        private string _textLanguage;

        public ImageBrush IcoFlag
        {
            get
            {
                return _icoFlag;
            }
            set
            {
                _icoFlag = value;
            }
        }

        public string TextLanguage
        {
            get
            {
                return _textLanguage;
            }
            set
            {
                _textLanguage = value;
            }
        }

        public LanguageTerm(ImageBrush ico, string text)
        {
            this._icoFlag = ico;
            this._textLanguage = text;
        }



    }
}
