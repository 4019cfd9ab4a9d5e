/*
 * Tests three custom WinForms controls by driving their protected event methods through small
 * subclasses, then checking public state and raised events. The controls are a toggle button with
 * an LED area, a checkbox that can be greyed, and a progress bar whose value stays within its
 * range.
 */
using System.Windows.Forms;
using AudioBot;
using cylerel.Controls;
using Xunit;

namespace AudioBot.Tests
{
    public class ControlsTests
    {
        // Clicks the way WinForms does: mouse down, Click, mouse up.
        private class TestButton : cylerelButton
        {
            /// <summary>
            /// The same args object goes to all three calls, so the control sees one press, click
            /// and release at a single point in client pixels.
            /// </summary>
            public void ClickAt(int x, int y)
            {
                MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e); OnClick(e); OnMouseUp(e);
            }
        }

        /// <summary>
        /// OnClick is protected, so this subclass exposes it to simulate a user click without a
        /// form or message loop.
        /// </summary>
        private class TestCheckbox : cylerelCheckbox
        {
            public void ClickIt() { OnClick(System.EventArgs.Empty); }
        }

        [Fact]
        public void ToggleButtonFlipsPressedOnClickAndLedOnLedClick()
        {
            TestButton button = new TestButton { Toggle = true, HasLed = true, Size = new System.Drawing.Size(75, 23) };
            int clicked = 0, ledClicked = 0;
            bool ledInHandler = false;
            button.ButtonClicked += (s, e) => clicked++;
            // LedOn is captured inside the handler, so the test checks that the LED is already on
            // when LedClicked fires, not only afterwards.
            button.LedClicked += (s, e) => { ledClicked++; ledInHandler = button.LedOn; };

            // A press on the body of the 75x23 button turns Pressed from false to true and raises
            // ButtonClicked once.
            button.ClickAt(50, 11);
            Assert.True(button.Pressed);
            Assert.Equal(1, clicked);

            button.ClickAt(10, 11);   // the LED sits at the left
            Assert.True(ledInHandler);
            Assert.Equal(1, ledClicked);
            // The LED click must neither count as a button click nor change Pressed.
            Assert.Equal(1, clicked);
            Assert.True(button.Pressed);

            // A second body click toggles Pressed back to false.
            button.ClickAt(50, 11);
            Assert.False(button.Pressed);
        }

        [Fact]
        public void CheckboxRaisesCheckedChangedOncePerChange()
        {
            TestCheckbox box = new TestCheckbox();
            int changed = 0;
            box.CheckedChanged += (s, e) => changed++;

            box.Checked = true;
            // Setting the value it already has must raise no second CheckedChanged.
            box.Checked = true;
            Assert.Equal(1, changed);
            // A click inverts Checked from true to false and counts as the second change.
            box.ClickIt();
            Assert.False(box.Checked);
            Assert.Equal(2, changed);

            box.CheckEnabled = false;   // greyed: clicks change nothing
            box.ClickIt();
            Assert.False(box.Checked);
            Assert.Equal(2, changed);
        }

        [Fact]
        public void ProgressBarKeepsValueWithinRange()
        {
            // Value is clamped to Minimum and Maximum: 1500 becomes 1000, and -3 becomes 0.
            cylerelProgressBar bar = new cylerelProgressBar { Minimum = 0, Maximum = 1000 };
            bar.Value = 1500;
            Assert.Equal(1000, bar.Value);
            bar.Value = -3;
            Assert.Equal(0, bar.Value);
            bar.Value = 700;
            // Lowering Maximum below the current value of 700 pulls Value down to the new maximum
            // of 100.
            bar.Maximum = 100;
            Assert.Equal(100, bar.Value);
        }
    }
}
