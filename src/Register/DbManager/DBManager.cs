/*
 * Sends licensing requests to the server's process.php script and turns the replies into status
 * codes and fields. Each public method first checks connectivity, then posts a form-encoded body
 * through MyWebRequest. JSON replies are parsed into a flat string dictionary. Dates and key
 * details from a reply are written into the public fields, which the caller reads after the call
 * returns. A negative code signals trouble: -1 means no connection was found, and -3 means an
 * exception was caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace Reg_Tuner.Register.DbManager
{
    class DBManager
    {
        /// <summary>
        /// Pings a public host up to five times and returns true on the first successful reply. A
        /// reply that isn't a success moves on to the next attempt, so all five failing replies
        /// give false.
        /// </summary>
        private bool checkForInternetConnectivity()
        {
            bool result = false;
            int i = 0;
            while (i < 5)
            {
                try
                {
                    using (Ping myPing = new Ping())
                    {
                        String host = "google.com";
                        byte[] buffer = new byte[32];
                        int timeout = 1000;
                        PingOptions pingOptions = new PingOptions();
                        // Each attempt waits at most 1000 ms for a reply and sends a 32-byte
                        // zero-filled payload with default options.
                        PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                        if (reply.Status == IPStatus.Success)
                        {
                            result = true;
                            break;
                        }
                        result = false;
                    }
                }
                catch (Exception)
                {
                    main.createLog("Internet connection is not available.");

                    // An exception, such as a failed name lookup, ends the check at once and skips
                    // any attempts that remain.
                    return false;
                }
                i++;
            }
            return result;
        }
        /// <summary>
        /// These fields are filled only from server replies and keep their last values between
        /// calls; until a reply sets them they hold zero, today's date or an empty string.
        /// </summary>
        public int trialDays = 0;
        public DateTime addOn = DateTime.Now.Date;
        public DateTime expiryDate = DateTime.Now.Date;
        public DateTime keyAcivationDate = DateTime.Now.Date;
        public string keyType = "";

        /// <summary>
        /// Returns the server's "result" code. The trial start date and length are left in addOn
        /// and trialDays.
        /// </summary>
        public int activateTrial(string name, string email, string co, string mac, string ip, string os, string rm)
        {
            try
            {
                if (checkForInternetConnectivity())
                {
                    MyWebRequest myReq = new MyWebRequest(Properties.Settings.Default.ServerAddress + "process.php", "POST", "u=API_USER_PLACEHOLDER&p=API_PASSWORD_PLACEHOLDER" + "&type=activateTrial" + "&softId=" + 2 + "&name=" + name + "&email=" + email + "&co=" + co + "&mac=" + mac + "&ip=" + ip + "&os=" + os + "&rm=" + rm);
                    // A body that does not deserialize into string pairs throws, and the catch
                    // turns that into -3.
                    var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(myReq.GetResponse().ToString());
                    // Each field is updated only when its key is present, so a reply without a key
                    // leaves the earlier value in place.
                    if (values.ContainsKey("addOn"))
                        addOn = Convert.ToDateTime(values["addOn"]);
                    if (values.ContainsKey("trialDays"))
                        trialDays = Convert.ToInt32(values["trialDays"]);
                    if (values.ContainsKey("result"))
                        return Convert.ToInt32(values["result"]);
                    // A reply with no "result" key gives 0, which the registration screen reads as
                    // an expired trial.
                    return 0;

                }
                else
                    return -1;
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
                return -3;
            }
        }

        /// <summary>
        /// Same request pattern as activateTrial. The activation date, expiry date and key type
        /// from the reply go into their fields, and the "result" code is returned.
        /// </summary>
        public int validateKey(string key, string mac, string ip)
        {
            try
            {
                if (checkForInternetConnectivity())
                {
                    MyWebRequest myReq = new MyWebRequest(Properties.Settings.Default.ServerAddress + "process.php", "POST", "u=API_USER_PLACEHOLDER&p=API_PASSWORD_PLACEHOLDER" + "&type=validateKey" + "&softId=" + 2 + "&mac=" + mac + "&key=" + key+ "&ip=" + ip);
                    var values = JsonConvert.DeserializeObject<Dictionary<string, string>>(myReq.GetResponse().ToString());
                    if (values.ContainsKey("keyAcivationDate"))
                        keyAcivationDate = Convert.ToDateTime(values["keyAcivationDate"]);
                    if (values.ContainsKey("expiryDate"))
                        expiryDate = Convert.ToDateTime(values["expiryDate"]);
                    if (values.ContainsKey("keyType"))
                        keyType = values["keyType"];
                    if (values.ContainsKey("result"))
                        return Convert.ToInt32(values["result"]);
                    return 0;

                }
                else
                    return -1;
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
                return -3;
            }
        }

        public string getTollFreeNumberEmail()
        {
            try
            {
                if (checkForInternetConnectivity())
                {
                    MyWebRequest myReq = new MyWebRequest(Properties.Settings.Default.ServerAddress + "process.php", "POST", "u=API_USER_PLACEHOLDER&p=API_PASSWORD_PLACEHOLDER" + "&type=tollfree" + "&softId=" + 2);
                    // Returns the raw reply body unparsed. Null means either no connection or a
                    // caught exception.
                    return myReq.GetResponse().ToString();
                }
                else
                    return null;
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Unlike the other methods, this returns 0 rather than -1 when offline, so offline cannot
        /// be told apart from a reply of 0.
        /// </summary>
        public int getNewUpdates(double version , string mac , int software_id)
        {
            try
            {
                if (checkForInternetConnectivity())
                {
                    MyWebRequest myReq = new MyWebRequest(Properties.Settings.Default.ServerAddress + "process.php", "POST", "u=API_USER_PLACEHOLDER&p=API_PASSWORD_PLACEHOLDER" + "&type=getUpdate" + "&softId=" + 2 + "&mac=" + mac + "&version=" + version);
                    // The reply must convert to an integer; anything non-numeric throws and yields
                    // -3.
                    return Convert.ToInt32(myReq.GetResponse());
                }
                else
                    return 0;
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
                return -3;
            }
        }

        public void sendUpdateInfo(double version, string mac, int software_id)
        {
            try
            {
                if (checkForInternetConnectivity())
                {
                    MyWebRequest myReq = new MyWebRequest(Properties.Settings.Default.ServerAddress + "process.php", "POST", "u=API_USER_PLACEHOLDER&p=API_PASSWORD_PLACEHOLDER" + "&type=sendUpdateInfo" + "&softId=" + 2 + "&mac=" + mac + "&version=" + version);
                    // The converted reply is discarded, and any failure is only logged, so callers
                    // never learn the outcome.
                    int result = Convert.ToInt32(myReq.GetResponse());
                    
                }
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
            }
        }
    }
}
