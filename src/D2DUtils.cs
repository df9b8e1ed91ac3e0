/*
 * Shared static helpers for the application: a factory that builds a connection and command for a
 * named data provider, a set of append-only text logs, message-box helpers that also write to
 * those logs, readers for the executing assembly's attributes, and an evaluation check-in over
 * HTTP. Each log line is stamped with the current time, and most also carry a summary of the
 * source and destination connections built by GetConnectionInfo from D2DSourceData and
 * D2DDestData. The Display methods show a dialog and write the activity log, and errors also go to
 * the error log, so one user-facing message can leave entries in several files.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Management;

namespace Data2Data
{
    public static class D2DUtils
    {
        #region Util Methods

        /// <summary>
        /// Provider names are matched exactly and case-sensitively; on success conn is a new
        /// connection and cmd a new command that is not yet tied to it, and on failure both stay
        /// null and error explains why.
        /// </summary>
        public static bool GetProviderObjects(string providerName, string connString, out DbConnection conn, out DbCommand cmd, out string error)
        { 
            conn = null;
            cmd = null;
            error = string.Empty;
            bool providerObjectsObtained = false;

            // A null or empty name fails before any matching is tried.
            if (!string.IsNullOrEmpty(providerName))
            {
                if (providerName.Equals("System.Data.SqlClient"))
                {
                    conn = new System.Data.SqlClient.SqlConnection(connString);
                    cmd = new System.Data.SqlClient.SqlCommand();
                    providerObjectsObtained = true;
                }
                else if (providerName.Equals("Oracle.DataAccess.Client"))
                {
                    conn = new global::Oracle.DataAccess.Client.OracleConnection(connString);
                    cmd = new global::Oracle.DataAccess.Client.OracleCommand();
                    providerObjectsObtained = true;
                }
                else
                {
                    error = "Provider " + providerName + " not currently supported.";
                }
            }
            else
            {
                error = "No provider name was given.";
            }

            return providerObjectsObtained;
        }

        internal static void WriteToDDLLog(string DDL)
        {
            TextWriter writer = null;
            // Appends a timestamped header with connection info, then the DDL text and a blank
            // line; any failure is shown through DisplayException, and the finally block closes
            // the file even then.
            try
            {
                writer = new StreamWriter(D2DHelper.DDLLOGPATH, true);
                writer.WriteLine("EVALUATION COPY " + DateTime.Now + " ::: " + GetConnectionInfo());
                writer.WriteLine(DDL);
                writer.WriteLine();
            }
            catch (Exception ex)
            {
                DisplayException(ex);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        internal static void WriteToActivityLog(string activity)
        {
            TextWriter writer = null;
            try
            {
                // A null or empty activity is logged as a fixed placeholder rather than as a bare
                // separator.
                if (string.IsNullOrEmpty(activity)) activity = "Tracking...";
                writer = new StreamWriter(D2DHelper.ACTIVITYLOGPATH, true);
                // Frame 1 is the method that called this one, so a call from DisplayWarning is
                // logged as D2DUtils.DisplayWarning.
                StackFrame stackFrame = new StackFrame(1, true);
                string callingMethod = stackFrame.GetMethod().ReflectedType.Name + "." + stackFrame.GetMethod().Name;
                writer.WriteLine("EVALUATION COPY " + DateTime.Now + " ::: " + activity + " ::: " + callingMethod + " ::: " + GetConnectionInfo());
            }
            catch (Exception ex)
            {
                // Not DisplayException, which writes to this same log again.
                WriteToErrorLog(ex.ToString());
                MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        internal static void WriteToErrorLog(List<string> errorList)
        {
            TextWriter writer = null;
            try
            {
                // An empty list writes nothing at all; otherwise the entries sit between BEGIN and
                // END banners, each with its own timestamp. There is no catch, so exceptions reach
                // the caller after the finally block closes the file.
                if (errorList.Count > 0)
                {
                    writer = new StreamWriter(D2DHelper.ERRORLOGPATH, true);
                    writer.WriteLine("EVALUATION COPY " + DateTime.Now + "**********************B E G I N*****************");
                    StackFrame stackFrame = new StackFrame(1, true);
                    string callingMethod = stackFrame.GetMethod().ReflectedType.Name + "." + stackFrame.GetMethod().Name;
                    writer.WriteLine(GetConnectionInfo() + " ::: " + callingMethod);
                    foreach (string error in errorList)
                    {
                        writer.WriteLine(DateTime.Now + ":::" + error);
                    }
                    writer.WriteLine(DateTime.Now + "**********************E N D*********************");
                }
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        internal static void WriteToErrorLog(string msg)
        {
            TextWriter writer = null;
            try
            {
                // Unlike the list overload, this always writes one line holding the message, the
                // calling method and connection info; exceptions propagate to the caller.
                writer = new StreamWriter(D2DHelper.ERRORLOGPATH, true);
                StackFrame stackFrame = new StackFrame(1, true);
                string callingMethod = stackFrame.GetMethod().ReflectedType.Name + "." + stackFrame.GetMethod().Name;
                writer.WriteLine("EVALUATION COPY " + DateTime.Now + " ::: " + msg + " ::: " + callingMethod + " ::: " + GetConnectionInfo());
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        internal static void DisplayInformation(string msg, string caption)
        {
            // The message is logged before the dialog, so the entry exists while the modal box is
            // still open.
            WriteToActivityLog(msg);

            MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        internal static void WriteToDataLog(string msg)
        {
            TextWriter writer = null;
            try
            {
                // Data log lines carry only a timestamp and the message, without caller or
                // connection details.
                writer = new StreamWriter(D2DHelper.DATALOGPATH, true);
                writer.WriteLine("EVALUATION COPY " + DateTime.Now + " ::: " + msg);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        internal static void DisplayWarning(string msg)
        {
            WriteToActivityLog(msg);
            MessageBox.Show(msg, "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        internal static void DisplayError(string msg)
        {
            // An error reaches both the error log and the activity log before the user sees it.
            WriteToErrorLog(msg);
            WriteToActivityLog(msg);
            MessageBox.Show(msg, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static void DisplayException(Exception ex)
        {
            // The logs get ex.ToString(), which includes the exception type and stack trace, while
            // the dialog shows only ex.Message.
            WriteToErrorLog(ex.ToString());
            WriteToActivityLog(ex.ToString());
            MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal static DialogResult DisplayQuestion(string msg, string caption, MessageBoxButtons buttons)
        {
            // The dialog is shown first so the chosen button can be logged, giving for example
            // "QUESTION = Continue?; ANSWER = Yes".
            DialogResult result = MessageBox.Show(msg, caption, buttons, MessageBoxIcon.Question);
            WriteToActivityLog("QUESTION = " + msg + "; ANSWER = " + result);

            return result;
        }

        private static string GetConnectionInfo()
        {
            // Each of the four values falls back to "N/A" when null, so with nothing connected the
            // result is "N/A (N/A) ~ N/A (N/A)": the source object and its encrypted string, then
            // the destination pair.
            string sourceConnectionObject = null;
            if (D2DSourceData.SourceConnectionObject == null)
            {
                sourceConnectionObject = "N/A";
            }
            else
            {
                sourceConnectionObject = D2DSourceData.SourceConnectionObject.ToString();
            }
            string sourceConnectionStringEncrypted = null;
            if (D2DSourceData.SourceConnectionStringEncrypted == null)
            {
                sourceConnectionStringEncrypted = "N/A";
            }
            else
            {
                sourceConnectionStringEncrypted = D2DSourceData.SourceConnectionStringEncrypted;
            }

            string destConnectionObject = null;
            if (D2DDestData.DestinationConnectionObject == null)
            {
                destConnectionObject = "N/A";
            }
            else
            {
                destConnectionObject = D2DDestData.DestinationConnectionObject.ToString();
            }
            string destConnectionStringEncrypted = null;
            if (D2DDestData.DestinationConnectionStringEncrypted == null)
            {
                destConnectionStringEncrypted = "N/A";
            }
            else
            {
                destConnectionStringEncrypted = D2DDestData.DestinationConnectionStringEncrypted;
            }

            return sourceConnectionObject + " (" + sourceConnectionStringEncrypted + ") ~ " + destConnectionObject + " (" + destConnectionStringEncrypted + ")";
        }

        public static string EncryptString(string original)
        {
            string encrypted = null;
            // Upper-cases the input and shifts each character's code up by its 1-based position
            // modulo 10, so "ab" becomes "AB", then 'A'+1 and 'B'+2, giving "BD"; every tenth
            // character is left unchanged, empty input returns null because nothing is appended,
            // and null input throws.
            char[] ca = original.ToUpper().ToCharArray();
            int counter = 0;
            foreach (char c in ca)
            {
                counter++;
                int temp = Convert.ToInt32(c);
                encrypted += Convert.ToChar(temp + (counter % 10));
            }
            return encrypted;
        }
        #endregion

        #region Assembly Attribute Accessors

        /// <summary>
        /// When the title attribute is missing or empty, CodeBase, the assembly's location as a
        /// URI, is reduced to its file name without extension.
        /// </summary>
        public static string AssemblyTitle
        {
            get
            {
                // Get all Title attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false);
                // If there is at least one Title attribute
                if (attributes.Length > 0)
                {
                    // Select the first one
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // If it is not an empty string, return it
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                // If there was no Title attribute, or if the Title attribute was the empty string, return the .exe name
                return System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyVersion
        {
            get
            {
                // Formats AssemblyName.Version as major.minor.build.revision.
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public static string AssemblyDescription
        {
            get
            {
                // Get all Description attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                // Get all Product attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                // Get all Company attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }
        #endregion

        #region  ========= Licensing =========
        /// <summary>
        /// The result is always true: PingEval's outcome does not feed into it, and PingEval
        /// swallows every exception.
        /// </summary>
        public static bool Authenticate()
        {
            PingEval();
            return true;
        }

        private static bool ActivationRequest(string procId)
        {
            bool valid = false;

            // The query carries product id 1, the rid application setting and procId exactly as
            // given.
            Uri uri = new Uri("http://www.activation-vendor.example/activation.aspx?productId=1&rid=" + Data2Data.Properties.Settings.Default.rid + "&proc=" + procId);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            req.Method = "GET";
            HttpWebResponse resp = null;
            try
            {
                resp = (HttpWebResponse)req.GetResponse();
                StreamReader sr = new StreamReader(resp.GetResponseStream());
                string response = sr.ReadToEnd();
                resp.Close();

                // The request counts as valid when the response body contains "SUCCESS" anywhere.
                if (response.Contains("SUCCESS"))
                {
                    valid = true;
                }
                else
                {
                    valid = false;
                }
            }
            catch (WebException webEx)
            {
                // Error communicating with server
                WriteToErrorLog(webEx.Message);
                // A WebException, such as an unreachable server or an error status, is logged and
                // treated as valid; other exception types propagate to the caller.
                valid = true;
            }

            return valid;
        }

        private static void GenRegKey(string key)
        {
            TextWriter writer = null;
            try
            {
                // Each call appends the key as one more line, so repeated calls accumulate keys in
                // the file; failures are shown through DisplayException.
                writer = new StreamWriter(D2DHelper.REGKEYPATH, true);
                writer.WriteLine(key);
            }
            catch (Exception ex)
            {
                DisplayException(ex);
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        private static void PingEval()
        {
            string procId = null;
            // Everything runs inside a try whose empty catch hides any failure, whether from WMI,
            // a missing ProcessorId or the network, so callers never see one.
            try
            {
                using (ManagementObjectSearcher srchr = new ManagementObjectSearcher("SELECT * FROM Win32_Processor"))
                {
                    // Only the first processor WMI returns is used; if none is returned, procId
                    // stays null and adds nothing to the query.
                    foreach (ManagementObject mo in srchr.Get())
                    {
                        procId = mo["ProcessorId"].ToString();
                        break;
                    }
                }

                Uri uri = new Uri("http://www.activation-vendor.example/activation.aspx?productId=1&rid=" + Data2Data.Properties.Settings.Default.rid + "&proc=" + procId);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
                req.Method = "GET";
                HttpWebResponse resp = null;
                resp = (HttpWebResponse)req.GetResponse();
                StreamReader sr = new StreamReader(resp.GetResponseStream());
                // The response body is read and discarded; only completing the request matters
                // here.
                sr.ReadToEnd();
                resp.Close();
            }
            catch { }
        }
        #endregion
    }
}
