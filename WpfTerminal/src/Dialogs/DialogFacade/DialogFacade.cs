/*
 * Shows dialogs modally by hosting their view model in a new DialogWindow. Every public Show
 * method forwards to one private helper. That helper sets the owner when one is given, makes the
 * view model the window's DataContext, fixes its size, and blocks until the window closes. It then
 * returns the view model's UserDialogResult. Any exception while creating, showing or reading the
 * result turns into DialogResult.Undefined instead of propagating.
 */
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
using WpfTerminal.Dialogs.SVPProfiler;
using WpfTerminal.Dialogs.TelemetryTest;
using WpfTerminal.Dialogs.UnattendedCast;
using WpfTerminal.Dialogs.UploadCast;
using System;
using System.Windows;
using System.Windows.Controls;

namespace WpfTerminal.Dialogs.DialogFacade
{
   public class DialogFacade : Control, IDialogFacade
   {
      #region Properties
      /// <summary>
      /// Optional: when null, the dialog window is created without an owner.
      /// </summary>
      public Window Owner { get; set; }
      #endregion

      #region Constructor
      public DialogFacade()
      {
      }
      #endregion
      #region Methods

      /// <summary>
      /// Each Show method below only narrows the accepted view model type; all behaviour lives in
      /// the private ShowDialog.
      /// </summary>
      public DialogResult ShowSerialPortSetupDialog(SerialPortSetupViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowSocketPortSetupDialog(SocketPortSetupViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowAspectSetupDialog(AspectSetupViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowUnattendedCastDialog(UnattendedCastViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowInfoSendCmdDialog(InfoSendCmdViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowAboutDialog(AboutViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowStatusInfoDialog(StatusInfo.StatusInfoViewModel vm)
      {
         return ShowDialog(vm);
      }
      public DialogResult ShowBatterySmartDialog(BatterySmartViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowSendFileDialogDialog(SendFileDialogViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowFwUpDialog(FwUpViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowTelemetryTestDialog(TelemetryTestViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowCaptureToLogDialog(CaptureToLogViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowProbeSetTimeDialog(ProbeSetTimeViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowUploadCastDialog(UploadCastViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowChartCastDialog(ChartCastViewModel vm)
      {
         return ShowDialog(vm);
      }

      public DialogResult ShowSVPProfilerdialog(SVPProfilerViewModel vm)
      {
         return ShowDialog(vm);
      }

      #endregion

      #region Private Methods
      /// <summary>
      /// Creates a fresh window per call, so no state carries over between dialogs apart from what
      /// the view model itself holds.
      /// </summary>
      private DialogResult ShowDialog(DialogViewModelBase vm)
      {
         try
         {
            DialogWindow dialogInstance = new DialogWindow();

            // Assigned only when set, leaving the window's default owner otherwise.
            if (Owner != null) { dialogInstance.Owner = this.Owner; }

            // The view model becomes the binding source for everything the window displays.
            dialogInstance.DataContext = vm;
            dialogInstance.ResizeMode = ResizeMode.NoResize;
            // Blocks the caller until the window closes; the result is read only afterwards.
            dialogInstance.ShowDialog();

            // If DataContext was replaced with something that is not a DialogViewModelBase, the
            // cast yields null and the resulting exception is caught below, giving Undefined.
            return (dialogInstance.DataContext as DialogViewModelBase).UserDialogResult;
         }
         catch (Exception)
         {
            // Undefined lets callers tell a failure apart from an Ok or Cancel answer.
            return DialogResult.Undefined;
         }
      }
      #endregion
   }
}
