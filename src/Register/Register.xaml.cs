/*
 * Runs the registration tab as a set of right-hand grids: welcome, trial form, full-version key
 * form and an after-registration status view. Form handlers validate input and copy it into
 * fields. A BackgroundWorker then calls registrationWorker off the UI thread and leaves a status
 * code in value. The completion handler maps that code to a message or to stored registration
 * data. Registration data is written to the local machine through RegistryFunctions, with names
 * and values Base64-encoded except the key's own entry. setvaluesinregtab reads them back to fill
 * the labels here and the warning strip on the main window.
 */
using Reg_Tuner.RegistryFunctions;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Reg_Tuner.Register.Registration;
using System.Globalization;
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Reg_Tuner.Register
{
    public partial class Register : UserControl
    {
        /// <summary>
        /// Grid names that showGrid switches between. Each must exist in the markup, or FindName
        /// returns null and setting Visibility throws.
        /// </summary>
        private string[] rightGrids = new string[] { "gridWelcome", "gridtrial", "gridfullver", "gridAfterReg" };
        private string[] gridafterregisterbottompanel = new string[] { "gridtrilebottompanel", "gridfullbottompanel" };
        private main main = Application.Current.MainWindow as main;
        BackgroundWorker bw;
        BackgroundWorker bwF;
        BackgroundWorker bwTE;
        registrationWorker rw;
        /// <summary>
        /// Form values are copied here on the UI thread because the worker's DoWork runs on another
        /// thread and must not touch the text boxes.
        /// </summary>
        string nameF = "", emailF = "", contactF = "", keyF = "";
        /// <summary>
        /// Status code written by the worker and read in the completion handler, which runs after
        /// DoWork finishes. It is reset to 0 before each run, so it stays 0 if DoWork throws before
        /// assigning it.
        /// </summary>
        int value = 0;
        RegistryFunctions.RegistryFunctions ro = new RegistryFunctions.RegistryFunctions();
        public Register()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any stored registration, active or expired, opens the status view with fresh labels;
        /// otherwise the welcome grid is shown.
        /// </summary>
        public void registerstartupfunction()
        {
            if (isShowRegister())
            {
                setvaluesinregtab();
            }
            else
                showGrid("gridWelcome");
        }
        /// <summary>
        /// Hides every grid in rightGrids first, so exactly one of them is visible afterwards.
        /// </summary>
        private void showGrid(string name)
        {
            for (int i = 0; i < rightGrids.GetLength(0); i++)
            {
                ((Grid)this.FindName(rightGrids[i])).Visibility = Visibility.Hidden;
            }
            ((Grid)this.FindName(name)).Visibility = Visibility.Visible;
        }
        private void showGridOnlyForBottom(string name)
        {
            for (int i = 0; i < gridafterregisterbottompanel.GetLength(0); i++)
            {
                ((Grid)this.FindName(gridafterregisterbottompanel[i])).Visibility = Visibility.Hidden;
            }
            ((Grid)this.FindName(name)).Visibility = Visibility.Visible;
        }

        /* go back by back button after selecting buy key*/
        private void stcBackbtn1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Returns to the status view when a registration exists, without reloading its labels.
            if (isShowRegister())
            {
                showGrid("gridAfterReg");
            }
            else
                showGrid("gridWelcome");
        }

        private void stcBackbtn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isShowRegister())
            {
                showGrid("gridAfterReg");
            }
            else
                showGrid("gridWelcome");
        }
        private void btngoback_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isShowRegister())
            {
                showGrid("gridAfterReg");
            }
            else
                showGrid("gridWelcome");
        }
        #region event handler for welcome
        // to activate trial
        private void btnacttrial_MouseUp(object sender, MouseButtonEventArgs e)
        {
            showGrid("gridtrial");
            txtbName.Focus();
        }
        //to activate full version
        private void btnactfullver_MouseUp(object sender, MouseButtonEventArgs e)
        {
            showGrid("gridfullver");
            txtbFullKey.Focus();
        }
        private void btnBuyCode_MouseUp(object sender, MouseButtonEventArgs e)
        {
            showGrid("gridAfterReg");
        }
        #endregion
        #region event handler for trial
        private void btnActivateTrial_MouseUp(object sender, MouseButtonEventArgs e)
        {
            activatetrialbuttonaction();
        }
        /// <summary>
        /// Marks each empty or invalid field with the "textboxH" style, restores the normal style
        /// on valid ones and gathers messages into one alert. The server request starts only when
        /// every field passed.
        /// </summary>
        private void activatetrialbuttonaction()
        {
            Style s = FindResource("textbox") as Style;
            Style s1 = FindResource("textboxH") as Style;
            // Serves two roles: it stays true only while all fields are valid, and it lets only
            // the first invalid field after the name take keyboard focus.
            bool focus = true;
            string se = "";
            if (txtbName.Text == "")
            {
                txtbName.Style = s1;
                focus = false;
                se += "Fill Name, ";
            }
            else
                txtbName.Style = s;

            if (txtbEmail.Text == "")
            {
                txtbEmail.Style = s1;
                if (focus)
                    txtbEmail.Focus();
                focus = false;
                se += "Fill Email, ";
            }
            else if (!IsValidEmail(txtbEmail.Text))
            {
                txtbEmail.Style = s1;
                if (focus)
                    txtbEmail.Focus();
                focus = false;
                se += "Invalid Email, ";
            }
            else
                txtbEmail.Style = s;

            if (txtbContact.Text == "")
            {
                txtbContact.Style = s1;
                if (focus)
                    txtbContact.Focus();
                focus = false;
                se += "Fill Contact No.";
            }
            else if (IsCorrectMobileNumber(txtbContact.Text))
            {
                txtbContact.Style = s1;
                if (focus)
                    txtbContact.Focus();
                focus = false;
                se += "Invalid Contact No.";
            }
            else
                txtbContact.Style = s;
            if (!focus)
            {
                lblAlert.Visibility = Visibility.Visible;
                lblAlertlbl.Content = se;
            }
            else
            {
                lblAlert.Visibility = Visibility.Hidden;
                lblAlertlbl.Content = "";
                activatetrial();
            }
        }
        #endregion
        #region event handler for full version
        private void btnactivatefullverF_MouseUp(object sender, MouseButtonEventArgs e)
        {
            activatefullbuttonaction();
        }
        private void activatefullbuttonaction()
        {
            Style s = FindResource("textbox") as Style;
            Style s1 = FindResource("textboxH") as Style;
            bool focus = true;
            string se = "";
            // Only emptiness is checked here; the format of the key is left to the server.
            if (txtbFullKey.Text == "")
            {
                txtbFullKey.Style = s1;
                focus = false;
                se += "Enter License Key";
            }
            else
                txtbFullKey.Style = s;
            if (!focus)
            {
                lblAlertF.Visibility = Visibility.Visible;
                lblAlertlblF.Content = se;
            }
            else
            {
                lblAlertF.Visibility = Visibility.Hidden;
                lblAlertlblF.Content = "";
                activateFullVer();
            }
        }
        #endregion
        #region event handler for after register
        // to buy key
        private void btnBuyCodeKEy_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the page in the default browser through the shell.
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=BuyCode&software=Reg-Tuner");
        }
        private void btnknowaboutus_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.galbedex.example/process/redirectPage.php?action=AboutUs&software=Reg-Tuner");
        }
        #endregion
        /// <summary>
        /// Public, so callers outside the control can jump straight to key entry.
        /// </summary>
        public void buykeyafterscanning()
        {
            showGrid("gridfullver");
            txtbFullKey.Focus();
        }
        #region all about activation of full version and trial 
        /*************************Full version activation part*************************/
        #region validation of textboxes of trial.
        bool IsValidEmail(string email)
        {
            try
            {
                MailAddress addr = new MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
        bool IsCorrectMobileNumber(string strNumber)
        {
            // Matches one or more digits only, so an empty string also returns true; the caller
            // checks for empty text first.
            Regex spRegex = new Regex("^\\d+$");
            return !spRegex.IsMatch(strNumber);
        }
        #endregion
        /*for trial version */
        private void activatetrial()
        {
            // Shows the main window's overlay and loader, which cover the UI until the completion
            // handler hides them.
            main.gridBlack.Visibility = Visibility.Visible;
            main.loaderimage.AutoStart = true;
            value = 0;
            nameF = txtbName.Text;
            emailF = txtbEmail.Text;
            contactF = txtbContact.Text;
            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(Bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }
        private void Bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // -1, -2 and -3 are all reported as a connection problem. 0 means the trial is over
            // and moves the user to key entry. 1 and 2 both store the trial.
            if ((value == -1) || (value == -2) || (value == -3))
            {
                System.Windows.MessageBox.Show("Internet Problem");
            }
            else if (value == 0)
            {
                System.Windows.MessageBox.Show("Software's trial has expired. Please register to continue");
                showGrid("gridfullver");
                txtbFullKey.Focus();
            }
            else if (value == 2)
            {
                // Stores a fixed key string for the trial. The expiry is addOnR plus trialDaysR,
                // so a trialDaysR of 30 gives a date 30 days after addOnR. Both dates use
                // dd-MM-yyyy, the format isActive and setvaluesinregtab parse back.
                setvaluesforregistartion("ZXCV-QWER-5678-JHGF", rw.addOnR.ToString("dd-MM-yyyy"), rw.addOnR.AddDays(rw.trialDaysR).ToString("dd-MM-yyyy"), "Trial Version");
                setvaluesinregtab();
            }
            else if (value == 1)
            {
                setvaluesforregistartion("ZXCV-QWER-5678-JHGF", rw.addOnR.ToString("dd-MM-yyyy"), rw.addOnR.AddDays(rw.trialDaysR).ToString("dd-MM-yyyy"), "Trial Version");
                setvaluesinregtab();
            }
            else
                System.Windows.MessageBox.Show("Server problem");
            // Runs after every branch, so the overlay always closes.
            main.gridBlack.Visibility = Visibility.Hidden;
            main.loaderimage.AutoStart = false;
        }
        private void Bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // A new worker for each run. The rw field is read by the completion handler to get the
            // dates the server returned.
            rw = new registrationWorker();
            value = rw.activateTrial(nameF, emailF, contactF, main.macId, funip(), main.operationSystem, main.ram);
        }


        /// <summary>
        /// The key is stored under the plain name "key" with its plain value, while the other names
        /// and values are Base64-encoded; lookups must use the same encoding to find them.
        /// </summary>
        private void setvaluesforregistartion(string key, string activeOn, string expireOn, string type)
        {
            ro.setValueInLocalmachineInner("key", key);
            ro.setValueInLocalmachineInner(base64Encode("activeDate"), base64Encode(activeOn));
            ro.setValueInLocalmachineInner(base64Encode("expirationDate"), base64Encode(expireOn));
            ro.setValueInLocalmachineInner(base64Encode("active"), base64Encode("true"));
            ro.setValueInLocalmachineInner(base64Encode("type"), base64Encode(type));
        }
        /*for after registration */
        private bool isShowRegister()
        {
            // True for "true" or "false", meaning a registration was ever stored, whether or not
            // it is still valid.
            var v = ro.getValueFormLocalmachineInner(base64Encode("active"));
            if (v != null)
                if (base64Decode(v.ToString()) == "true" || base64Decode(v.ToString()) == "false")
                    return true;
            return false;
        }
        /// <summary>
        /// Active only when the stored expiry parses as dd-MM-yyyy, is today or later, and the
        /// stored flag is "true"; an expiry equal to today still counts. A parsable expiry that
        /// fails either test rewrites the flag as "false". A missing or unparsable expiry returns
        /// false without writing anything.
        /// </summary>
        public bool isActive()
        {
            DateTime result;
            var v = ro.getValueFormLocalmachineInner(base64Encode("expirationDate"));
            var v1 = ro.getValueFormLocalmachineInner(base64Encode("active"));
            
            if (v != null && DateTime.TryParseExact(base64Decode(v.ToString()), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
            {
                DateTime editedDate = System.DateTime.ParseExact(base64Decode(v.ToString()), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                if (v1 != null && editedDate >= System.DateTime.Now.Date && base64Decode(v1.ToString()) == "true")
                    return true;
                else
                {
                    // Persisting "false" keeps isShowRegister true, so the status view later shows
                    // Expired rather than the welcome grid.
                    ro.setValueInLocalmachineInner(base64Encode("active"), base64Encode("false"));
                }
            }
            return false;
        }
        private void setvaluesinregtab()
        {
            try
            {
                // Reset first so the main window shows "None" when no type is stored.
                main.stcwarnbfrreglbl.Content = "License Type : None";
                var v = ro.getValueFormLocalmachineInner("key");
                var v1 = ro.getValueFormLocalmachineInner(base64Encode("active"));
                var v2 = ro.getValueFormLocalmachineInner(base64Encode("activeDate"));
                var v3 = ro.getValueFormLocalmachineInner(base64Encode("expirationDate"));
                var v4 = ro.getValueFormLocalmachineInner(base64Encode("type"));
                if(v != null)
                    lblKey.Content = v.ToString().Replace("-", "").Insert(4, "-").Insert(9, "-").Insert(14, "-");
                if (v1 != null)
                {
                    if (base64Decode(v1.ToString()) == "true")
                    {
                        main.stcwarnbfrreg.Visibility = Visibility.Hidden;
                        lblStatus.Content = "Active";
                    }
                    else if (base64Decode(v1.ToString()) == "false")
                    {
                        main.stcwarnbfrreg.Visibility = Visibility.Visible;
                        lblStatus.Content = "Expired";
                    }
                }
                if (v4 != null)
                {
                    lblType.Content = base64Decode(v4.ToString());
                    // Trial registrations offer an upgrade; every other type is treated as full
                    // and offers renewal.
                    if (lblType.Content.ToString() == "Trial Version")
                    {
                        lblfullRrenw.Content = "Activate Full Version";
                        main.stcwarnbfrreglbl.Content = "License Type : " + lblType.Content.ToString();
                    }
                    else
                    {
                        lblfullRrenw.Content = "Renew License";
                        main.stcwarnbfrreglbl.Content = "License Type : " + lblType.Content.ToString();
                    }
                }
                DateTime result;
                if (v2 != null && DateTime.TryParseExact(base64Decode(v2.ToString()), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                    lblActiveon.Content = base64Decode(v2.ToString());
                if (v3 != null && DateTime.TryParseExact(base64Decode(v3.ToString()), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
                {
                    lblExpireon.Content = base64Decode(v3.ToString());
                    DateTime editedDate = System.DateTime.ParseExact(lblExpireon.Content.ToString(), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                    // Whole days from today to the expiry date, e.g. 20 for an expiry 20 days
                    // ahead. The label is updated only when the result is positive and otherwise
                    // keeps its old text.
                    TimeSpan diff = editedDate.Subtract(System.DateTime.Now.Date);
                    if (diff.TotalDays > 0)
                        lblRemday.Content = diff.TotalDays.ToString();
                    // A full licence with more than 15 days left hides the renewal prompt and the
                    // warning. Trials, and full licences near or past expiry, show them.
                    if (lblfullRrenw.Content.ToString() == "Renew License" && diff.TotalDays > 15)
                    {
                        renewwalstc.Visibility = Visibility.Hidden;
                        showGridOnlyForBottom("gridfullbottompanel");
                        main.stcwarnbfrreg.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        showGridOnlyForBottom("gridtrilebottompanel");
                        renewwalstc.Visibility = Visibility.Visible;
                        main.stcwarnbfrreg.Visibility = Visibility.Visible;
                    }
                }
                // Skipped when anything above throws, for example on a value that is not valid
                // Base64, so the grid shown before stays visible.
                showGrid("gridAfterReg");
            }
            catch (Exception e)
            {
                main.createLog(e.Message);
            }
        }
        /* for base64 endconding string*/
        private string base64Encode(string data)
        {
            // Encodes the string as UTF-8 and then as Base64, so "true" becomes "dHJ1ZQ==". Null
            // input throws, and the error is rethrown with a prefixed message.
            try
            {
                byte[] encData_byte = new byte[data.Length];
                encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
                string encodedData = Convert.ToBase64String(encData_byte);
                return encodedData;
            }
            catch (Exception e)
            {
                throw new Exception("Error in base64Encode" + e.Message);
            }
        }
        /* for base64 decoding the string*/
        private string base64Decode(string sData)
        {
            // Reverses base64Encode. Input that is not valid Base64 throws FormatException, which
            // reaches the caller unhandled.
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();
            byte[] data_byte = Convert.FromBase64String(sData);
            int charCount = utf8Decode.GetCharCount(data_byte, 0, data_byte.Length);
            char[] data_char = new char[charCount];
            utf8Decode.GetChars(data_byte, 0, data_byte.Length, data_char, 0);
            String result = new String(data_char);
            return result;
        }

        /// <summary>
        /// Returns the first IPv4 address of this host. With no IPv4 address it returns the last
        /// address listed, and with none at all it returns IPAddress.None.
        /// </summary>
        string funip()
        {
            IPAddress myIP = IPAddress.None;
            IPAddress[] localIPs = Dns.GetHostAddresses(Dns.GetHostName());

            foreach (IPAddress address in localIPs)
            {
                myIP = address;
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    //Get the first IPv4 address
                    break;
                }
            }
            return myIP.ToString();
        }

        /* for full version */
        private void activateFullVer()
        {
            main.gridBlack.Visibility = Visibility.Visible;
            main.loaderimage.AutoStart = true;
            value = 0;
            // Dashes are stripped, so "ABCD-EFGH" is sent and later stored as "ABCDEFGH".
            keyF = txtbFullKey.Text.Replace("-","");
            bwF = new BackgroundWorker();
            bwF.DoWork += new DoWorkEventHandler(BwF_DoWork);
            bwF.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BwF_RunWorkerCompleted);
            bwF.RunWorkerAsync();
        }

        private void BwF_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // -4 and -5 come from the server's key check. 1 or 2 stores the key, and any other
            // code, including 0, is reported as a server problem.
            if ((value == -1) || (value == -2) || (value == -3))
            {
                System.Windows.MessageBox.Show("Internet Problem");
            }
            else if (value == -5)
            {
                System.Windows.MessageBox.Show("Invalid key.");
            }
            else if (value == -4)
            {
                System.Windows.MessageBox.Show("Key already in use.");
            }
            else if (value == 1 || value == 2)
            {
                // Uses the activation date, expiry and key type the server returned, which rw
                // holds from the finished validateKey call.
                setvaluesforregistartion(keyF, rw.keyAcivationDateR.ToString("dd-MM-yyyy"), rw.expiryDateR.ToString("dd-MM-yyyy"), rw.keyTypeR);
                setvaluesinregtab();
            }
            else
                System.Windows.MessageBox.Show("Server problem");
            main.gridBlack.Visibility = Visibility.Hidden;
            main.loaderimage.AutoStart = false;
        }

        private void BwF_DoWork(object sender, DoWorkEventArgs e)
        {
            rw = new registrationWorker();
            value = rw.validateKey(keyF, main.macId, funip());
        }

        #endregion
    }
}
