/*
 * Talks to the license server for one host, with a new session for each request. The constructor
 * runs an external program to get the host ID. Each public request logs in, makes one SOAP call
 * and logs out. Every step is reported through OnStatusChanged: a server fault string is turned
 * into SrvFault, and a network error passes its WebException on. setRtData must be called before
 * SetLicenseRequest, because the address sent with that request is read from the stored data.
 */
using System;
using System.Text.RegularExpressions;
using System.Net;

namespace ValtaTix
{
    class LicServer
    {
        #region public

        /// <summary>
        /// These are the fault strings the server returns; ProcessServerFault turns them into
        /// numbers that match SrvFault, so "301" becomes LoginInvalid.
        /// </summary>
        public const String SRV_NO_ERROR = "0";
        public const String SRV_SESSION_INVALID = "300";
        public const String SRV_LOGIN_INVALID = "301";
        public const String SRV_INTERNAL_ERROR = "500";
        public const String SRV_LICKEY_INVALID = "501";
        public const String SRV_LICKEY_BUSY = "502";
        public const String SRV_NO_ENABLER = "503";

        /// <summary>
        /// Each step has a start value, reported with SRV_NO_ERROR before the call, and a Completed
        /// value, reported with the server's own fault once the call returns.
        /// </summary>
        public enum SrvAction
        {
            None,
            Login,
            LoginCompleted,
            Logout,
            LogoutCompleted,
            SetLicenseRequest,
            SetLicenseRequestCompleted,
            GetLicense,
            GetLicenseCompleted,
            GetKeyInfo,
            GetKeyInfoCompleted,
            GetAppSearchInfo,
            GetAppSearchInfoCompleted
        }
        public enum SrvFault
        {
            NoError = 0,
            SessionInvalid = 300,
            LoginInvalid = 301,
            InternalError = 500,
            LicKeyInvalid = 501,
            LicKeyBusy = 502,
            NoEnabler = 503
        }
        /// <summary>
        /// Listeners can tell the two kinds of report apart: a server reply comes with a
        /// WebException whose status is Success together with the real fault, while a network error
        /// comes with the thrown exception and NoError.
        /// </summary>
        public delegate void StatusChangedEvent(WebException pException, SrvFault pFault, SrvAction pAction);
        public event StatusChangedEvent OnStatusChanged;
        public event CliWsdl.ProxyAuthEvent OnProxyAuthRequest;

        public String mHostID;

        #endregion

        #region private

        CliWsdl mLicServer;
        RtDataSql mRtData;
        /// <summary>
        /// The constructor starts mSessionId with this value; Logout does not set it back, so after
        /// the first login it keeps the last session returned.
        /// </summary>
        private const String SESSID_INVALID = "-";
        String mSessionId;

        #endregion

        public LicServer(String pEhostIDexe)
        {
            mLicServer = new CliWsdl();
            System.Diagnostics.Process iProc = new System.Diagnostics.Process();
            iProc.StartInfo.FileName = pEhostIDexe;
            iProc.StartInfo.RedirectStandardOutput = true;
            iProc.StartInfo.UseShellExecute = false;
            iProc.StartInfo.CreateNoWindow = true;
            iProc.Start();
            // ReadToEnd blocks until the program closes its output, so construction waits for the
            // program to finish writing.
            mHostID = iProc.StandardOutput.ReadToEnd();
            iProc.Dispose();
            // Every CRLF is removed, so "ABC123\r\n" becomes "ABC123"; a lone "\n" would stay.
            mHostID = Regex.Replace(mHostID, "\r\n", "");

            mSessionId = LicServer.SESSID_INVALID;

            mHostName = System.Environment.MachineName;

            mLicServer.OnProxyAuthRequest += new CliWsdl.ProxyAuthEvent(mLicServer_OnProxyAuthRequest);
        }
        /// <summary>
        /// Passes the wrapped client's 407 notification on to this class's own subscribers.
        /// </summary>
        void mLicServer_OnProxyAuthRequest()
        {
            OnProxyAuthRequest();
        }
        public void SetProxyAuth(string pLogin, string pPasswd)
        {
            mLicServer.SetProxyAuth(pLogin, pPasswd);
        }

        /// <summary>
        /// GetAddressInfo reads Address and Contact from the stored object, so SetLicenseRequest
        /// needs this call first.
        /// </summary>
        public void setRtData(ref RtDataSql pRtData)
        {
            mRtData = pRtData;
        }
        /// <summary>
        /// Returns true only when the server's fault is "0". The value returned by login is stored
        /// as the session even when the fault is not "0".
        /// </summary>
        private Boolean Login()
        {
            try
            {
                // Reporting SRV_NO_ERROR with the start action tells listeners the step has
                // begun. Its result is not used.
                ProcessServerFault(SRV_NO_ERROR, SrvAction.Login);

                String sTmp;
                mSessionId = mLicServer.login("LICSRV_LOGIN_PLACEHOLDER", "LICSRV_PASSWORD_PLACEHOLDER", "1", out sTmp);

                if (ProcessServerFault(sTmp, SrvAction.LoginCompleted))
                    return true;
            }
            catch (WebException ex)
            {
                ProcessNetException(ex, SrvAction.Login);
            }
            return false;
        }
        private Boolean Logout()
        {
            try
            {
                ProcessServerFault(SRV_NO_ERROR, SrvAction.Logout);

                // The logout reply is taken as a fault string and goes through the same check as
                // the other calls.
                if (ProcessServerFault(mLicServer.logout(mSessionId), SrvAction.LogoutCompleted))
                    return true;
            }
            catch (WebException e)
            {
                ProcessNetException(e, SrvAction.Logout);
            }
            return false;
        }
        /// <summary>
        /// The out values are set to "" at the start so that every failure path leaves them
        /// defined. After a server fault the session is still logged out, but false is returned;
        /// the result of Logout is not checked here.
        /// </summary>
        public Boolean GetAppSearchInfo(Int32 Application, out string FindBy, out string P1)
        {
            FindBy = "";
            P1 = "";

            try
            {
                if (Login())
                {
                    ProcessServerFault(SRV_NO_ERROR, SrvAction.GetAppSearchInfo);
                    string comp;

                    FindBy = mLicServer.getAppSearchInfo(mSessionId, Application.ToString(), out P1, out comp);
                    if (ProcessServerFault(comp, SrvAction.GetAppSearchInfoCompleted))
                    {
                        Logout();
                        return true;
                    }
                    Logout();
                }
            }
            catch (WebException e)
            {
                ProcessNetException(e, SrvAction.Logout);
            }
            return false;
        }
        public Boolean SetLicenseRequest(String pLicKey)
        {
            // The address is built before the try, so it is read outside the WebException handler.
            com.peltavo.licsrv.addressStruct tAddr;
            GetAddressInfo(out tAddr);

            try
            {

                if (Login())
                {
                    ProcessServerFault(SRV_NO_ERROR, SrvAction.SetLicenseRequest);
                    // Success needs both a "0" fault from the request and a successful Logout; the
                    // single & logs out after a fault too.
                    if (ProcessServerFault(mLicServer.setLicenseRequest(mSessionId, pLicKey, mHostID, mHostName, tAddr), SrvAction.SetLicenseRequestCompleted) & Logout())
                        return true;
                }
            }
            catch (WebException e)
            {
                ProcessNetException(e, SrvAction.SetLicenseRequest);
            }
            return false;
        }
        /// <summary>
        /// tLicense is assigned before the fault check, so on a fault it may hold whatever the
        /// server sent; only the return value shows success.
        /// </summary>
        public Boolean GetLicense(String pLicKey, out String tLicense)
        {
            tLicense = "";

            try
            {
                if (Login())
                {
                    ProcessServerFault(SRV_NO_ERROR, SrvAction.GetLicense);
                    String sig;

                    tLicense = mLicServer.getLicense(mSessionId, pLicKey, out sig);

                    // The single & makes Logout run even after a server fault, and true needs both
                    // parts to succeed.
                    if (ProcessServerFault(sig, SrvAction.GetLicenseCompleted) & Logout())
                        return true;
                }
            }
            catch (WebException e)
            {
                ProcessNetException(e, SrvAction.GetLicense);
            }
            return false;
        }
        public Boolean GetKeyInfo(String pLicKey,
                                                    out Boolean valid,
                                                    out Boolean enabled,
                                                    out String templateId,
                                                    out Int32 application)
        {
            // The out values start at neutral defaults so they are defined when login or the call
            // fails.
            valid = false;
            enabled = false;
            application = 0;
            templateId = "";

            try
            {
                if (Login())
                {
                    ProcessServerFault(SRV_NO_ERROR, SrvAction.GetKeyInfo);


                    String comp;
                    String error;
                    String key_type;
                    String application_ID;
                    com.peltavo.licsrv.isKeyStruct keyInfo = mLicServer.getKeyInfo(mSessionId,
                                                                       pLicKey,
                                                                       out templateId,
                                                                       out error,
                                                                       out key_type,
                                                                       out application_ID,
                                                                       out comp);
                    valid = keyInfo.valid;
                    enabled = keyInfo.isEnabled;
                    // Text that is not a number would make Int32.Parse throw a FormatException,
                    // which this method does not catch.
                    if (application_ID != null)
                        application = Int32.Parse(application_ID);
                    else
                        if (valid)
                            comp = "500";

                    if (ProcessServerFault(comp, SrvAction.GetKeyInfoCompleted) & Logout())
                        return true;
                }
            }
            catch (WebException e)
            {
                ProcessNetException(e, SrvAction.GetKeyInfo);
            }
            return false;
        }
        /// <summary>
        /// Same request as the full overload, with the template ID thrown away.
        /// </summary>
        public Boolean GetKeyInfo(String pLicKey, out Boolean valid, out Boolean enabled, out Int32 application)
        {
            string tmp;
            return GetKeyInfo(pLicKey, out valid, out enabled, out tmp, out application);
        }

        public String mHostName;
        /// <summary>
        /// Copies the stored address and contact fields one by one into the server's structure;
        /// Department goes into organization.
        /// </summary>
        private void GetAddressInfo(out com.peltavo.licsrv.addressStruct addressInfo)
        {
            addressInfo = new com.peltavo.licsrv.addressStruct();

            addressInfo.city = mRtData.Address.City;
            addressInfo.zip_city = mRtData.Address.CityPcode;
            addressInfo.company = mRtData.Address.Company;
            addressInfo.country = mRtData.Address.Country;
            addressInfo.organization = mRtData.Address.Department;
            addressInfo.po_box = mRtData.Address.PBox;
            addressInfo.zip_po_box = mRtData.Address.PBoxPcode;
            addressInfo.state_or_province = mRtData.Address.State;
            addressInfo.street_addr = mRtData.Address.Street;
            addressInfo.job_function = mRtData.Address.JobFunction;
            addressInfo.web_page = mRtData.Address.Web;
            addressInfo.salutation = mRtData.Contact.Salutation;
            addressInfo.fax = mRtData.Contact.Fax;
            addressInfo.customer_no = mRtData.Contact.CustomerNo;
            addressInfo.email = mRtData.Contact.Mail;
            addressInfo.mobile = mRtData.Contact.Mobile;
            addressInfo.first_name = mRtData.Contact.FirstName;
            addressInfo.second_name = mRtData.Contact.SecondName;
            addressInfo.pager = mRtData.Contact.Pager;
            addressInfo.work_phone = mRtData.Contact.WorkPhone;
            addressInfo.last_name = mRtData.Contact.LastName;
        }
        private void ProcessNetException(WebException pException, SrvAction pAction)
        {
            // NoError is sent because there is no server reply; listeners should look at the
            // exception instead.
            OnStatusChanged(pException, SrvFault.NoError, pAction);
        }
        private Boolean ProcessServerFault(String pFault, SrvAction pAction)
        {
            // Convert.ToInt32 turns null into 0, so a missing fault string counts as success. A
            // code outside the enum, such as "404", is still cast and gives false.
            SrvFault e = (SrvFault)Convert.ToInt32(pFault);
            OnStatusChanged(new WebException("", WebExceptionStatus.Success), e, pAction);

            if (e == SrvFault.NoError)
                return true;

            return false;
        }
    }
}
