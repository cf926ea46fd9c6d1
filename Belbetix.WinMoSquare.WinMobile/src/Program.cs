/*
 * Starts the application. It loads settings and form state, configures logging, opens the GPS,
 * initializes the API and cache, then runs the main form until it closes. Any exception from that
 * sequence is shown in a message box and logged.
 */
using System;
using System.Windows.Forms;
using Belbetix.Core;
using Belbetix.Location;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Forms;
using Belbetix.WinMoSquare.WinMobile.Helpers;
using Belbetix.WinMobile.Helpers;

namespace Belbetix.WinMoSquare.WinMobile
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main()
        {
            AppSettings.Load();
            FormHelper.Initialize();

            log4net.Config.XmlConfigurator.Configure(); //CF
            log4net.ILog logger = log4net.LogManager.GetLogger(typeof(Program));

            // The GPS is opened before the try block, and the finally block below closes it even
            // when startup or the form throws.
            GpsHelper.Open();
            try
            {
                if (logger.IsInfoEnabled)
                    logger.Info("Application Start");

                Api.Initialize();
                CacheHelper.LoadCache();

                // Application.Run blocks here until FormMain closes.
                Application.Run(new FormMain());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                logger.Error(ex.ToString());
            }
            finally
            {
                GpsHelper.Close();
            }
        }
    }
}
