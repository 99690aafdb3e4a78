/*
 * Switches process-wide HTTPS certificate checking on or off through
 * ServicePointManager.ServerCertificateValidationCallback. Turning checks off attaches a callback
 * that accepts every certificate. Turning them back on detaches only that callback and leaves any
 * other handlers in place.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace ManagementServer.Service.BLL
{
    public static class SslCertificateValidator
    {
        /// <summary>
        /// Serializes the read-modify-write of the shared static callback so that concurrent calls
        /// do not lose each other's updates.
        /// </summary>
        private static readonly object ServerCertificateValidationCallbackLock = new object();

        public static void IgnoreSslCertificateErrors(bool ignoreSslCertificateErrors)
        {
            if (ignoreSslCertificateErrors)
                IgnoreSslCertificateErrors();
            else
                ValidateSslCertificates();
        }

        private static void IgnoreSslCertificateErrors()
        {
            lock (ServerCertificateValidationCallbackLock)
            {
                // Removing first keeps repeated calls from adding the handler more than once;
                // Delegate.Remove matches on the same static method.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(IgnoreSslCertificateErrors));
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(IgnoreSslCertificateErrors));
            }
        }

        private static void ValidateSslCertificates()
        {
            lock (ServerCertificateValidationCallbackLock)
            {
                // Removing the handler when it is absent leaves the callback unchanged.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Remove(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(IgnoreSslCertificateErrors));
            }
        }

        /// <summary>
        /// Accepts every certificate regardless of policy errors.
        /// </summary>
        private static bool IgnoreSslCertificateErrors(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslpolicyerrors)
        {
            return true;
        }
    }
}
