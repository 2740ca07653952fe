/*
 * A WPF user control that edits a 12-hour clock time in three text boxes for hours, minutes and an
 * AM/PM marker. Values come in through the default and bulk setters or through the DateTimeValue
 * and TimeSpanValue setters. They go out as a 24-hour "hours:minutes" string, a parsed DateTime,
 * or a TimeSpan taken from that DateTime. Up/down buttons, arrow keys and the mouse wheel all go
 * through the same two click handlers, which act on whichever box has focus. Typed input is
 * filtered to digits on preview and trimmed back when hours exceed 12 or minutes exceed 59.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;


namespace Reg_Tuner.TimeControle
{
    public partial class TimeControle : UserControl
    {
        public TimeControle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resets to midnight in 12-hour form; TimeControlerTime turns this into "00:00", since
        /// "00" is not 12 and is returned as typed.
        /// </summary>
        public void timpickersetDefaultvalue()
        {
            txtHours.Text = "00";
            txtMinutes.Text = "00";
            txtAmPm.Text = "AM";
        }

        /// <summary>
        /// Writes the three texts without validation; TimeControlerTime only converts when the
        /// marker is exactly "AM" or "PM".
        /// </summary>
        public void setAllValuesToAllTextBoxes(string hrs, String min,String ampm)
        {
            txtHours.Text = hrs;
            txtMinutes.Text = min;
            txtAmPm.Text = ampm;
        }

        public string TimeControlerTime()
        {
            string hrs = txtHours.Text;
            string minlat = txtMinutes.Text;
            string am_pm = txtAmPm.Text;
            // Only PM hours before 12 add 12, so "03" PM gives "15:30" and "12" PM stays "12:30",
            // while "12" AM gives "00:30" and other AM hours are returned as typed, e.g. "03:30".
            if (am_pm == "PM" && Convert.ToInt32(hrs) < 12)
            {
                int i = Convert.ToInt32(hrs);
                i = i + 12;

                hrs = i.ToString();
            }
            else if (am_pm == "AM" && Convert.ToInt32(hrs) == 12)
            {
                hrs = "00";
            }


            // Minutes are appended as they stand, without padding or range checks.
            return hrs + ":" + minlat;
        }
        /// <summary>
        /// The getter only ever returns true or false; the setter treats null the same as false and
        /// shows the marker.
        /// </summary>
        public bool? HideAMPM
        {
            get { return txtAmPm.Visibility == Visibility.Collapsed; }
            set
            {
                if (value == true)
                    txtAmPm.Visibility = Visibility.Collapsed;
                else
                    txtAmPm.Visibility = Visibility.Visible;
            }
        }

        public DateTime? DateTimeValue
        {
            get
            {
                string hrs = txtHours.Text;
                string min = txtMinutes.Text;
                string am_pm = txtAmPm.Text;

                // DateTime.Parse uses the current culture and, given only a time, today's date, so
                // "03:30 PM" becomes today at 15:30.
                if (hrs != "" && min != "" && am_pm != "" && hrs != null && min != null && am_pm != null)
                {
                    var dateTime = String.Format("{0}:{1} {2}", txtHours.Text, txtMinutes.Text, txtAmPm.Text);
                    var parsedTest = DateTime.Parse(dateTime);
                    return parsedTest;
                }


                return null;
            }
            set
            {
                if (value != null)
                {
                    // The current culture's short time string is split on colon and space. Only a
                    // three-part result such as "3:30 PM" is copied, so a 24-hour output like
                    // "15:30" leaves the boxes unchanged. The hour is copied unpadded, e.g. "3".
                    string timestring = value.Value.ToShortTimeString();
                    string[] strarr = timestring.Split(':', ' ');

                    if (strarr.Length == 3)
                    {
                        txtHours.Text = strarr[0];
                        txtMinutes.Text = strarr[1];
                        txtAmPm.Text = strarr[2];
                    }
                }
            }
        }

        public TimeSpan? TimeSpanValue
        {
            get
            {
                if (DateTimeValue != null)
                {
                    TimeSpan span = DateTimeValue.Value.TimeOfDay;

                    return span;
                }

                return null;
            }
            set
            {
                if (value != null)
                {
                    // The span's ticks become a DateTime on the first day of year 1, whose time of
                    // day equals the span when it is under one day. For example, 15:30 sets "3",
                    // "30" and "PM" in a 12-hour culture.
                    DateTimeValue = new DateTime(value.Value.Ticks);
                }
            }
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            // With no box focused, GetControlWithFocus returns an unnamed TextBox. This click then
            // only focuses and selects the hours box and changes no value, because controlName
            // stays empty; the next click adjusts the hours.
            string controlName = GetControlWithFocus().Name;
            if (controlName == "")
            {
                txtHours.Focus();
                txtHours.SelectAll();
            }

            if ("txtHours".Equals(controlName))
            {
                ChangeHours(false);
            }
            else if ("txtMinutes".Equals(controlName))
            {
                ChangeMinutes(false);
            }
            else if ("txtAmPm".Equals(controlName))
            {
                ToggleAmPm();
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Same focus fallback as btnDown_Click: the first click with nothing focused only
            // moves focus to the hours box.
            string controlName = GetControlWithFocus().Name;
            if (controlName == "")
            {
                txtHours.Focus();
                txtHours.SelectAll();
            }

            if ("txtHours".Equals(controlName))
            {
                ChangeHours(true);
            }
            else if ("txtMinutes".Equals(controlName))
            {
                ChangeMinutes(true);
            }
            else if ("txtAmPm".Equals(controlName))
            {
                ToggleAmPm();
            }
        }

        private void txtAmPm_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks all typing, so the marker changes only through ToggleAmPm or the setters.
            e.Handled = true;
        }

        private void common_PreviewTextInput_hours(object sender, TextCompositionEventArgs e)
        {
            // Rejects any input chunk that contains a non-digit; range is checked afterwards in
            // txt_PreviewKeyUp.
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void common_PreviewTextInput_min(object sender, TextCompositionEventArgs e)
        {
            Regex regex = new Regex("[^0-9]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void txt_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (Key.Up.Equals(e.Key))
            {
                // Null arguments are passed because the click handlers read neither the sender nor
                // the event args.
                btnUp_Click(this, null);
            }
            else if (Key.Down.Equals(e.Key))
            {
                btnDown_Click(this, null);
            }
        }

        private void txt_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A positive delta (wheel turned away from the user) counts up; zero or a negative
            // delta counts down.
            if (e.Delta > 0)
            {
                btnUp_Click(this, null);
            }
            else
            {
                btnDown_Click(this, null);
            }
        }

        private bool checkisnumber(String str)
        {
            Regex regex = new Regex("[^0-9]+");
            // An empty string has no match, so it counts as a number.
            return !regex.IsMatch(str);
        }

        private void txt_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var textBox = (TextBox)sender;
            bool isnumber = checkisnumber(textBox.Text);
            if (!isnumber)
            {
                e.Handled = true;
                return;
            }

            // The text is all digits here, so the parse fails only for empty or overflowing text,
            // which leaves 0 and skips the limits.
            int intvalue;
            int.TryParse(textBox.Text, out intvalue);
            if ("txtHours".Equals(textBox.Name) && (intvalue > 12))
            {
                EnforceLimits(e, textBox);
            }
            else if ("txtMinutes".Equals(textBox.Name) && (intvalue > 59))
            {
                EnforceLimits(e, textBox);
            }
        }

        /// <summary>
        /// Cycles through 0 to 12: up from 12 wraps to 0 and down from 0 wraps to 12, then the
        /// result is padded to two digits. For example, "09" up gives "10" and "1" down gives "00".
        /// </summary>
        private void ChangeHours(bool isUp)
        {
            // The field holds only digits; empty text counts as 0.
            int.TryParse(txtHours.Text, out int hours);
            if (isUp)
            {
                hours++;
                if (hours == 13)
                {
                    hours = 0;
                }
            }
            else
            {
                if (hours == 0)
                {
                    hours = 12;
                }
                else
                {
                    hours--;
                }
            }

            string value = Convert.ToString(hours);
            if (hours < 10)
            {
                value = "0" + Convert.ToString(hours);
            }

            txtHours.Text = value;
            txtHours.SelectAll();
        }

        /// <summary>
        /// Wraps between 59 and 0 in both directions and pads to two digits, e.g. "59" up gives
        /// "00" and "00" down gives "59".
        /// </summary>
        private void ChangeMinutes(bool isUp)
        {
            // Empty text counts as 0, as for the hours.
            int.TryParse(txtMinutes.Text, out int minutes);
            if (isUp)
            {
                minutes++;
                if (minutes == 60)
                {
                    minutes = 0;
                }
            }
            else
            {
                minutes--;
                if (minutes == -1)
                {
                    minutes = 59;
                }
            }

            string value = Convert.ToString(minutes);
            if (minutes < 10)
            {
                value = "0" + Convert.ToString(minutes);
            }

            txtMinutes.Text = value;
            txtMinutes.SelectAll();
        }

        /// <summary>
        /// Removes every occurrence of the digit just typed from the box and keeps the digit alone
        /// if nothing remains. For example, hours "15" after typing 5 become "1", while minutes
        /// "77" after typing 7 become "7".
        /// </summary>
        private static void EnforceLimits(System.Windows.Input.KeyEventArgs e, TextBox textBox)
        {
            string enteredvalue = GetEnteredValue(e.Key);
            string negatedvalue = textBox.Text.Replace(enteredvalue, "");
            if (string.IsNullOrEmpty(negatedvalue))
            {
                negatedvalue = enteredvalue;
            }

            textBox.Text = negatedvalue;
            e.Handled = true;
        }

        /// <summary>
        /// Falls back to a new, unnamed TextBox so callers can read Name without a null check; its
        /// empty name signals that none of the three boxes had focus.
        /// </summary>
        private TextBox GetControlWithFocus()
        {
            TextBox textBox =new TextBox();
            if (txtHours.IsFocused)
            {
                textBox  = txtHours;
            }
            else if (txtMinutes.IsFocused)
            {
                textBox = txtMinutes;
            }
            else if (txtAmPm.IsFocused)
            {
                textBox = txtAmPm;
            }

            return textBox;
        }

        /// <summary>
        /// Maps top-row and number-pad digit keys to their character; any other key gives an empty
        /// string.
        /// </summary>
        private static string GetEnteredValue(Key key)
        {
            string entered = string.Empty;
            switch (key)
            {
                case Key.D0:
                case Key.NumPad0:
                    entered = "0";
                    break;
                case Key.D1:
                case Key.NumPad1:
                    entered = "1";
                    break;
                case Key.D2:
                case Key.NumPad2:
                    entered = "2";
                    break;
                case Key.D3:
                case Key.NumPad3:
                    entered = "3";
                    break;
                case Key.D4:
                case Key.NumPad4:
                    entered = "4";
                    break;
                case Key.D5:
                case Key.NumPad5:
                    entered = "5";
                    break;
                case Key.D6:
                case Key.NumPad6:
                    entered = "6";
                    break;
                case Key.D7:
                case Key.NumPad7:
                    entered = "7";
                    break;
                case Key.D8:
                case Key.NumPad8:
                    entered = "8";
                    break;
                case Key.D9:
                case Key.NumPad9:
                    entered = "9";
                    break;
            }

            return entered;
        }

        private void ToggleAmPm()
        {
            // Any text other than exactly "AM" toggles to "AM".
            if ("AM".Equals(txtAmPm.Text))
            {
                txtAmPm.Text = "PM";
            }
            else
            {
                txtAmPm.Text = "AM";
            }

            txtAmPm.SelectAll();
        }

        private void txtHours_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting everything on focus lets the next keystroke replace the whole field
            // instead of appending to it.
            txtHours.SelectAll();
        }

        private void txtMinutes_GotFocus(object sender, RoutedEventArgs e)
        {
            txtMinutes.SelectAll();
        }

        private void txtAmPm_GotFocus(object sender, RoutedEventArgs e)
        {
            txtAmPm.SelectAll();
        }
    }
}
