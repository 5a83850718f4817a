/*
 * Pairs a brush with a display text so a colour can be shown and picked by name. The constructor
 * stores the brush reference and the text as given.
 */
using System.Windows.Media;

namespace WpfTerminal.Model.DataModel
{
    public class ColorTerm
    {
        private Brush _brushColor;
        private string _textColor;

        public Brush BrushColor
        {
            get
            {
                return _brushColor;
            }
            set
            {
                _brushColor = value;
            }
        }

        public string TextColor
        {
            get
            {
                return _textColor;
            }
            set
            {
                _textColor = value;
            }
        }

        public ColorTerm(Brush color, string text)
        {
            this._brushColor = color;
            this._textColor = text;
        }
    }
}
