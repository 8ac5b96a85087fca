/*
 * Authenticates the username and password held in GlobalVariables against one of two service
 * consumers, chosen by a global flag, and returns the untyped response. A single lazily created
 * instance is shared through GetInstance. The status-reporting variant writes progress text to a
 * WPF label on the label's dispatcher thread and forces a render pass after each change, so the
 * text shows before the synchronous authentication call blocks.
 */
using System;
using System.Windows;

using System.Windows.Threading;
using System.Security.Cryptography;

namespace SyreRen
{
    class ESDConsumerHelper
    {
        /// <summary>
        /// Created on the first GetInstance call and reused by every later call.
        /// </summary>
        private static ESDConsumerHelper instance = null;
        /// <summary>
        /// A no-op invoked synchronously at Render priority, so the dispatcher first handles queued
        /// work down to rendering and repaints the label.
        /// </summary>
        private static Action EmptyDelegate = delegate () {  };
        public static ESDConsumerHelper GetInstance()
        {
            if (instance == null) {
                ESDConsumerHelper.instance = new ESDConsumerHelper();
            }
            return ESDConsumerHelper.instance;
        }
        /// <summary>
        /// Chooses the consumer by GlobalVariables.bUseRegressionServer and returns its response,
        /// which may be null. The credentials must be set in GlobalVariables first.
        /// </summary>
        public Object GetResponseFromService()
        {
            dynamic response = null;
            if (GlobalVariables.bUseRegressionServer)
            {
                response = ESDConsumer.GetInstance().CheckForAuthentication(GlobalVariables.Username, GlobalVariables.Password);
                // The dynamic members are bound at run time. The null check comes first, so &&
                // stops before a null response is read. Both outcomes return the same response.
                if (response != null && (response.success == true || (response.errCode != Constants.UNAUTHORIZED_ERR_CODE)))
                    return response;
            }
            else
            {
                response = ESDConsumerBackup.GetInstance().CheckForAuthentication(GlobalVariables.Username, GlobalVariables.Password);
                if (response != null && (response.success == true || (response.errCode != Constants.UNAUTHORIZED_ERR_CODE)))
                    return response;
            }
            return response;
        }
        public Object GetResponseFromServiceWthStatus(System.Windows.Controls.Label statusBarLabel)
        {
            dynamic response = null;
            // The label can be changed only on its dispatcher thread. From another thread, the
            // update goes through a synchronous Invoke that waits until it is done.
            if (statusBarLabel.Dispatcher.CheckAccess())
            {
                statusBarLabel.Content = "Contacting primary authentication server .....";
                statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
            }
            else
            {
                statusBarLabel.Dispatcher.Invoke(() =>
                {
                    statusBarLabel.Content = "Contacting primary authentication server .....";
                    statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                });
            }
            // On this path the text moves from primary to secondary, and the response is returned
            // without checking success.
            if (GlobalVariables.bUseRegressionServer)
            {
                if (statusBarLabel.Dispatcher.CheckAccess())    
                {
                    statusBarLabel.Content = "Contacting secondary authentication server .....";
                    statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                }
                else
                {
                    statusBarLabel.Dispatcher.Invoke(() =>
                    {
                        statusBarLabel.Content = "Contacting secondary authentication server .....";
                        statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                    });
                }

                response = ESDConsumer.GetInstance().CheckForAuthentication(GlobalVariables.Username, GlobalVariables.Password);   
                return response;
            }
            else
            {
                response = ESDConsumerBackup.GetInstance().CheckForAuthentication(GlobalVariables.Username, GlobalVariables.Password);
                // Only a non-null response with success true changes the label. A failure leaves
                // the "primary" text showing.
                if (response != null && response.success == true)
                {
                    if (statusBarLabel.Dispatcher.CheckAccess())
                    {
                        statusBarLabel.Content = "Authentication successful";
                        statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                    }
                    else
                    {
                        statusBarLabel.Dispatcher.Invoke(() =>
                        {
                            statusBarLabel.Content = "Authentication successful";
                            statusBarLabel.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                        });
                    }
                }
                return response;
            }           
        }
    }
}
