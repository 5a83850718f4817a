/*
 * Carries the terminal's look settings (two brushes, a font size and a language string) as a
 * mutable record that the constructor fills field by field.
 */
using System.Windows.Media;

namespace WpfTerminal.Model.DataModel
{
    public class AspectSetupData
    {
        private Brush _background;
        private Brush _foreground;
        private int _fontSize;
        private string _language;

        public Brush Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
            }
        }

        public Brush Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                _foreground = value;
            }
        }

        public int FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                _fontSize = value;
            }
        }

        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }

        /// <summary>
        /// Keeps the brush references it is given, not copies, so a later change to a passed brush
        /// object shows through Background or Foreground. The language string is stored without
        /// parsing or checks.
        /// </summary>
        public AspectSetupData(Brush background, Brush foreground, int fontSize, string language)
        {
            this._background = background;
            this._foreground = foreground;
            this._fontSize = fontSize;
            this._language = language;
        }


    }
}
