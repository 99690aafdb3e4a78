using System;
using System.Diagnostics;
using System.IO;

namespace CertSign
{
    /// <summary>
    /// Authenticode-signs a Windows executable or installer in place with the certificate and
    /// private key of a PKCS#12 (.pfx) file, by running osslsigncode (found on PATH, or at the path
    /// in the OSSLSIGNCODE environment variable). A failed signing throws and leaves the file as
    /// it was.
    /// </summary>
    public static class CertSign
    {
        public static void Sign(string filePath, string pfxFilePath, string password)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("The file to sign does not exist.", filePath);
            }

            if (!File.Exists(pfxFilePath))
            {
                throw new FileNotFoundException("The certificate file does not exist.", pfxFilePath);
            }

            string signedPath = filePath + ".signed";
            var startInfo = new ProcessStartInfo(Environment.GetEnvironmentVariable("OSSLSIGNCODE") ?? "osslsigncode")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var argument in new[] { "sign", "-pkcs12", pfxFilePath, "-pass", password ?? string.Empty, "-h", "sha256", "-in", filePath, "-out", signedPath })
            {
                startInfo.ArgumentList.Add(argument);
            }

            try
            {
                using var process = Process.Start(startInfo) ?? throw new InvalidOperationException("osslsigncode could not be started.");
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0 || !File.Exists(signedPath))
                {
                    throw new InvalidOperationException($"Signing failed (osslsigncode exit code {process.ExitCode}): {error}{output}".Trim());
                }

                File.Copy(signedPath, filePath, true);
            }
            finally
            {
                if (File.Exists(signedPath))
                {
                    File.Delete(signedPath);
                }
            }
        }
    }
}
