/*
 * Declares one show method per settings or information dialog, each taking that dialog's own view
 * model type and returning the shared DialogResult, so a caller branches on one enum whatever
 * dialog it opened, and a mismatched view model is rejected at compile time.
 */
using System.Windows;
using WpfTerminal.Dialogs.About;
using WpfTerminal.Dialogs.AspectSetup;
using WpfTerminal.Dialogs.BatterySmart;
using WpfTerminal.Dialogs.CaptureToLog;
using WpfTerminal.Dialogs.ChartCast;
using WpfTerminal.Dialogs.DialogService;
using WpfTerminal.Dialogs.FwUpDialog;
using WpfTerminal.Dialogs.InfoSendCmd;
using WpfTerminal.Dialogs.ProbeSetTime;
using WpfTerminal.Dialogs.SendFileDialog;
using WpfTerminal.Dialogs.SerialPortSetup;
using WpfTerminal.Dialogs.SocketPortSetup;
using WpfTerminal.Dialogs.StatusInfo;
using WpfTerminal.Dialogs.SVPProfiler;
using WpfTerminal.Dialogs.TelemetryTest;
using WpfTerminal.Dialogs.UnattendedCast;
using WpfTerminal.Dialogs.UploadCast;

namespace WpfTerminal.Dialogs.DialogFacade
{
    public interface IDialogFacade
    {
        /// <summary>
        /// Owner is read-write, so the parent Window can be assigned after the facade is created
        /// rather than fixed at construction.
        /// </summary>
        Window Owner { get; set; }

        DialogResult ShowSerialPortSetupDialog(SerialPortSetupViewModel vm);
        DialogResult ShowSocketPortSetupDialog(SocketPortSetupViewModel vm);
        DialogResult ShowAspectSetupDialog(AspectSetupViewModel vm);
        DialogResult ShowInfoSendCmdDialog(InfoSendCmdViewModel vm);
        DialogResult ShowAboutDialog(AboutViewModel vm);
        DialogResult ShowStatusInfoDialog(StatusInfoViewModel vm);
        DialogResult ShowBatterySmartDialog(BatterySmartViewModel vm);
        DialogResult ShowFwUpDialog(FwUpViewModel vm);
        DialogResult ShowSendFileDialogDialog(SendFileDialogViewModel vm);
        DialogResult ShowTelemetryTestDialog(TelemetryTestViewModel vm);
        DialogResult ShowUnattendedCastDialog(UnattendedCastViewModel vm);
        DialogResult ShowCaptureToLogDialog(CaptureToLogViewModel vm);
        DialogResult ShowProbeSetTimeDialog(ProbeSetTimeViewModel vm);
        DialogResult ShowUploadCastDialog(UploadCastViewModel vm);
        DialogResult ShowChartCastDialog(ChartCastViewModel vm);
        /// <summary>
        /// The name ends in lowercase dialog; implementations must use that exact spelling to
        /// satisfy the interface.
        /// </summary>
        DialogResult ShowSVPProfilerdialog(SVPProfilerViewModel vm);
    }
}
