/*
 * Builds the lists the pickers draw from once, in the constructor, and holds each pick in a field
 * whose property raises a change notification when set, so the view also updates when a pick is
 * assigned in code.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WpfTerminal.Command;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Model.DataModel;
using WpfTerminal.Properties;

namespace WpfTerminal.Dialogs.AspectSetup
{
    /// <summary>
    /// The terminal's colours and font size and the program's language, picked from lists; OK and
    /// Cancel close the dialog with their result, the owner applies the choice on OK.
    /// </summary>
    public sealed class AspectSetupViewModel : DialogViewModelBase
    {
        #region Fields

        /// <summary>
        /// Null until set, because the constructor gives no default pick; the foreground and the
        /// language start null the same way, and the font size starts at 0.
        /// </summary>
        private ColorTerm _background;
        private ColorTerm _foreground;
        private int _fontSize;
        private LanguageTerm _language;

        #endregion // Fields

        #region Constructor

        public AspectSetupViewModel(string dialogCaption, string message) : base(dialogCaption, message)
        {
            // CloseDialogWithResult sets the window's DialogResult to true for OK and Cancel
            // alike, so only UserDialogResult (Ok here, Cancel below) tells the two apart.
            OKCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Ok), x => true);
            CancelCommand = new RelayCommand<object>(p => CloseDialogWithResult(p as Window, DialogResult.Cancel), x => true);
            // Nine entries, each pairing a WPF brush with its localized name from Resources, so
            // the shown names follow the program's language.
            ColorList = new List<ColorTerm>
            {
                new ColorTerm(Brushes.Beige, Resources.ASPECTSETUP_BEIGE),
                new ColorTerm(Brushes.Black, Resources.ASPECTSETUP_BLACK),
                new ColorTerm(Brushes.Blue, Resources.ASPECTSETUP_BLUE),
                new ColorTerm(Brushes.Gray, Resources.ASPECTSETUP_GRAY),
                new ColorTerm(Brushes.Green, Resources.ASPECTSETUP_GREEN),
                new ColorTerm(Brushes.Red, Resources.ASPECTSETUP_RED),
                new ColorTerm(Brushes.White, Resources.ASPECTSETUP_WHITE),
                new ColorTerm(Brushes.WhiteSmoke, Resources.ASPECTSETUP_WHITESMOKE),
                new ColorTerm(Brushes.Yellow, Resources.ASPECTSETUP_YELLOW)
            };
            // Stored by English name, as App.xaml.cs reads it at start; the flags are blank.
            LanguageList = new List<LanguageTerm>();
            // Eleven languages, which the picker lists in this order.
            foreach (string language in new[] { "English", "Italian", "Russian", "Chinese", "Korean", "Spanish", "Turkish", "German", "French", "Japanese", "Portuguese" })
            {
                // Each entry gets its own new, empty ImageBrush.
                LanguageList.Add(new LanguageTerm(new ImageBrush(), language));
            }
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Built in the constructor; the private setters keep the view from swapping the lists out.
        /// </summary>
        public List<ColorTerm> ColorList { get; private set; }
        public List<LanguageTerm> LanguageList { get; private set; }

        public ColorTerm Background
        {
            get { return _background; }
            set { SetPropertyAndNotify(ref _background, value); }
        }

        public ColorTerm Foreground
        {
            get { return _foreground; }
            set { SetPropertyAndNotify(ref _foreground, value); }
        }

        /// <summary>
        /// Takes any int; no range is enforced here.
        /// </summary>
        public int FontSize
        {
            get { return _fontSize; }
            set { SetPropertyAndNotify(ref _fontSize, value); }
        }

        public LanguageTerm Language
        {
            get { return _language; }
            set { SetPropertyAndNotify(ref _language, value); }
        }

        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion // Properties
    }
}
