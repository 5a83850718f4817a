/*
 * Picks the WPF user-interface language at startup from a Configuration\configuration.ini file, by
 * setting the startup thread's CurrentUICulture. Only the ASPECTSETUP section is read. When its
 * ISFIRTSLAUNCH key is YES, the OS UI culture is matched against a fixed list of languages, and
 * the user is asked in a WinForms message box whether to use that language. The result is saved
 * back as LANGUAGE, with ISFIRTSLAUNCH set to NO. On later runs the saved LANGUAGE value is mapped
 * straight to a culture, and with no file the OS culture is kept.
 */
using System;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Windows;
using System.Windows.Forms;

using IniParser;
using IniParser.Model;
using WpfTerminal.Properties;

namespace WpfTerminal
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // WPF fixes its compatibility preferences once they are first used, so this is set
            // before any window or TextBox exists.
            FrameworkCompatibilityPreferences.KeepTextBoxDisplaySynchronizedWithTextProperty = false;

            // The path is relative, so it is resolved against the current working directory rather
            // than the executable's folder.
            if (File.Exists(".\\Configuration\\configuration.ini"))
            {
                var parser = new FileIniDataParser();
                // Lines starting with '#' are treated as comments when reading, and comments are
                // written that way on save.
                parser.Parser.Configuration.CommentString = "#";
                // With no spacer, keys are written as KEY=VALUE with nothing around the '=' when
                // the file is rewritten at the end.
                parser.Parser.Configuration.AssigmentSpacer = string.Empty;
                // This holds the chosen language name, later saved as LANGUAGE; it stays empty
                // unless the first-launch branch runs.
                var additionalLanguage = string.Empty;
                
                var data = parser.ReadFile(".\\Configuration\\configuration.ini");
                foreach (var sectionData in data.Sections)
                {
                    if (sectionData.SectionName == "ASPECTSETUP")
                    {
                        var firstLaunch = false;
                        foreach (var key in sectionData.Keys)
                        {
                            // Both comparisons are exact and case-sensitive, so "yes" or "Yes"
                            // does not count as a first launch.
                            if (key.KeyName == "ISFIRTSLAUNCH" && key.Value == "YES")
                            {
                                firstLaunch = true;

                                // Order matters because the first name found inside the culture's
                                // English name wins.
                                var availableCultures = new[] { "Italian", "Russian", "Chinese", "Korean", "Spanish", "Turkish", "German", "French", "Japanese", "Portuguese" };
                                foreach (var language in availableCultures)
                                {
                                    // EnglishName includes the region, e.g. "Portuguese (Brazil)"
                                    // contains "Portuguese", so any region of a listed language
                                    // matches.
                                    if (Thread.CurrentThread.CurrentUICulture.EnglishName.Contains(language))
                                    {
                                        additionalLanguage = language;
                                        break;
                                    }
                                }

                                if (additionalLanguage != string.Empty)
                                {
                                    // The title resource is read before the culture changes, so it
                                    // comes from the OS culture's resources.
                                    var userResult = System.Windows.Forms.MessageBox.Show("Do you want to display the WTerm in your local language (" + additionalLanguage + ") ?\nIf not, English will be used.",
                                        WpfTerminal.Properties.Resources.APPLICATIONTITLE, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                                    if (userResult == DialogResult.Yes)
                                    {
                                        // Each language maps to one fixed culture regardless of
                                        // the detected region, e.g. a Brazilian system that
                                        // accepts gets pt-PT.
                                        switch (additionalLanguage)
                                        {
                                            case "Italian":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                                                break;
                                            case "Russian":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
                                                break;
                                            case "Chinese":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-Hans");//simplified Chinese
                                                break;
                                            case "Korean":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ko-KR");
                                                break;
                                            case "Spanish":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
                                                break;
                                            case "Turkish":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("tr-TR");
                                                break;
                                            case "German":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                                                break;
                                            case "French":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                                                break;
                                            case "Japanese":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
                                                break;
                                            case "Portuguese":
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
                                                break;
                                            default:
                                                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                                                break;
                                        }
                                    }
                                    else if (userResult == DialogResult.No)
                                    {
                                        //use English language after user selection
                                        Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                                        // "English" is not a case in the LANGUAGE switch below, so
                                        // on later launches it falls to the default branch and
                                        // gives en-US.
                                        additionalLanguage = "English";
                                    }
                                }
                                else
                                {
                                    //use English language by default
                                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                                    // This runs when the OS language is not in the list; no prompt
                                    // is shown and the choice is saved as English.
                                    additionalLanguage = "English";
                                }
                            }
                        }

                        // On a first launch any LANGUAGE value already in the file is ignored,
                        // because the culture was just chosen above.
                        if (!firstLaunch)
                        {
                            foreach (var key in sectionData.Keys)
                            {
                                // If no LANGUAGE key exists, the culture is left as the OS default
                                // rather than forced to English.
                                if (key.KeyName == "LANGUAGE")
                                {
                                    // Values must match the names exactly as saved on first
                                    // launch; any other text, including "English", selects en-US.
                                    switch (key.Value)
                                    {
                                        case "Italian":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
                                            break;
                                        case "Russian":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
                                            break;
                                        case "Chinese":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-Hans");//simplified Chinese
                                            break;
                                        case "Korean":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ko-KR");
                                            break;
                                        case "Spanish":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
                                            break;
                                        case "Turkish":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("tr-TR");
                                            break;
                                        case "German":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                                            break;
                                        case "French":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
                                            break;
                                        case "Japanese":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
                                            break;
                                        case "Portuguese":
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pt-PT");
                                            break;
                                        default:
                                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                                            break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Removing and then re-adding both keys ensures each ends up with its
                            // new value, whether or not it was already present.
                            data["ASPECTSETUP"].RemoveKey("LANGUAGE");
                            data["ASPECTSETUP"].RemoveKey("ISFIRTSLAUNCH");
                            data["ASPECTSETUP"].AddKey("LANGUAGE", additionalLanguage);
                            // Setting NO ensures the prompt appears only once; the next start
                            // takes the LANGUAGE branch.
                            data["ASPECTSETUP"].AddKey("ISFIRTSLAUNCH", "NO");
                            // The whole file is rewritten from the parsed data using the comment
                            // and spacer settings above, so its layout may change.
                            parser.WriteFile(".\\Configuration\\configuration.ini", data);
                        }
                        // Only the first ASPECTSETUP section is handled; the section loop stops
                        // here.
                        break;
                    }
                }

                GC.SuppressFinalize(parser);
                GC.SuppressFinalize(data);
            }
        }
    }
}
