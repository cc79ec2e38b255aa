/*
 * Wraps a progress-bar window behind IProgress and forwards title, description and value changes
 * to it. Finished fills the bar and disposes the window. Dispose only drops the reference, so
 * after it Finished does nothing and Step must not be called.
 */
using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ProgressBarService
{
    public class Progress : IProgress
    {
        private IProgressBarWindow progressWindow;

        public Progress(IProgressBarWindow progressWindow)
        {
            this.progressWindow = progressWindow;
        }

        public string Description
        {
            set
            {
                progressWindow.StatusText = value;
            }
        }

        public string Title
        {
            get
            {
                return progressWindow.Title;
            }
            set
            {
                progressWindow.Title = value;
            }
        }

        public void Dispose()
        {
            progressWindow = null;
        }

        public void Finished()
        {
            if (progressWindow != null)
            {
                // Moves the bar to its end before disposal; the null check makes repeated Finished
                // calls do nothing.
                progressWindow.Value = progressWindow.Maximum;
                ((IDisposable)progressWindow).Dispose();
            }

            progressWindow = null;
        }

        public void Step(int incrementBy)
        {
            progressWindow.Value = progressWindow.Value + incrementBy;
        }
    }
}
