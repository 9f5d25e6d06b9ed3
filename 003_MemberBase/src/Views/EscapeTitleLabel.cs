/*
 * Two-line label that splits a title at its first space, putting the first word on the top line
 * and the rest below. Each non-empty line is padded with one space on both sides. Every line
 * change re-checks lengths and sets ClassId to LongName when either padded line is longer than
 * LongNameLength.
 */
using Xamarin.Forms;
using System;

namespace Member.Base.Views
{
    public class EscapeTitleLabel : StackLayout
    {
        /// <summary>
        /// Compared with the padded text, so a 13-character word, padded to 15 characters, already
        /// counts as long.
        /// </summary>
        public const int LongNameLength = 14;

        public EscapeTitleLabel()
        {
            LineOne = new Label()
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            LineTwo = new Label()
            {
                VerticalOptions = LayoutOptions.End
            };

            Children.Add(LineOne);
            Children.Add(LineTwo);
        }

        protected Label LineOne
        {
            get;
            set;
        }

        protected Label LineTwo
        {
            get;
            set;
        }

        protected void CheckForLongName()
        {
            if (LineOne.Text != null && LineOne.Text.Length > LongNameLength ||
                LineTwo.Text != null && LineTwo.Text.Length > LongNameLength)
            {
                ClassId = "LongName";
            }
            else
            {
                ClassId = string.Empty;
            }
        }

        protected Tuple<string,string> SplitText(string text)
        {
            // Only the first space splits: Deep Blue Sea gives Deep and Blue Sea. Text without a
            // space gives null and the whole text, which leaves line one empty. A null value
            // throws here.
            int ind = text.IndexOf(' ');
            if (ind >= 0)
            {
                return new Tuple<string,string>(
                    text.Substring(0, ind),
                    text.Substring(ind + 1));
            }
            else
            {
                return new Tuple<string, string>(null, text);
            }
        }

        public string Text
        {
            set
            {
                var textSeperated = SplitText(value);
                LineOneText = textSeperated.Item1;
                LineTwoText = textSeperated.Item2;
                // StyleId keeps the unsplit text.
                StyleId = value;
            }
        }

        public string LineOneText
        {
            set
            {
                // Null or empty clears the line instead of producing two bare spaces.
                LineOne.Text = !string.IsNullOrEmpty(value)
                    ? " " + value + " "
                    : string.Empty;

                CheckForLongName();
            }
        }

        public string LineTwoText
        {
            set
            {
                LineTwo.Text = !string.IsNullOrEmpty(value)
                    ? " " + value + " "
                    : string.Empty;

                CheckForLongName();
            }
        }
    }
}
