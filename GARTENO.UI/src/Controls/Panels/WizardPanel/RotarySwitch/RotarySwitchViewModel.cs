/*
 * Models a ten-position rotary knob as a letter plus a matching rotation angle for binding.
 * Setting SelectedLetter looks up that letter's step and stores step × 36 degrees in Angle.
 * RotateKnob moves the current angle by whole notches, wraps it past 0 or 360, and writes back the
 * letter found at that angle, so RotateKnob changes Angle only through the letter. Reset, called
 * by the constructor, puts the knob on 'P'.
 */
using System.Windows.Media;
using GARTENO.UI.Base;

namespace GARTENO.UI.Controls.Panels.WizardPanel.RotarySwitch
{
    public class RotarySwitchViewModel : ViewModelBase
    {
        public enum KnobDirection
        {
            Clockwise,
            CounterClockwise
        }

        /// <summary>
        /// 'P' sits at step 4 (144 degrees) and is also the letter returned for any step outside 0
        /// to 9.
        /// </summary>
        public const char DefaultLetter = 'P';

        private double _angle = 0;
        private char _selectedLetter;

        public RotarySwitchViewModel()
        {
            // _selectedLetter starts as '\0', so this first Reset passes the equality check and
            // sets Angle to 4 × 36 = 144.
            Reset();
        }

        public void Reset()
        {
            SelectedLetter = DefaultLetter;
        }

        #region -------------------- PROPERTIES --------------------

        /// <summary>
        /// Ten notches of 36 degrees each make one full turn.
        /// </summary>
        private const double KnobDelta = 360d / 10;
        private Brush _knobBackground = new SolidColorBrush(Colors.DarkGray);
        private Brush _knobForeground = new SolidColorBrush(Colors.Gray);

        public double Angle
        {
            get => _angle;
            set
            {
                if (_angle == value)
                    return;

                SetProperty(ref _angle, value);
            }
        }

        public char SelectedLetter
        {
            get => _selectedLetter;
            set
            {
                if (_selectedLetter == value)
                    return;
                SetProperty(ref _selectedLetter, value);

                // Angle follows the letter, and an unchanged letter returns early and leaves Angle
                // as it was. A letter outside the table gives 0 degrees.
                Angle = LetterToAngle(value);
            }
        }

        public Brush KnobBackground
        {
            get => _knobBackground;
            set
            {
                if (Equals(_knobBackground, value))
                    return;

                SetProperty(ref _knobBackground, value);
            }
        }

        public Brush KnobForeground
        {
            get => _knobForeground;
            set
            {
                if (Equals(_knobForeground, value))
                    return;

                SetProperty(ref _knobForeground, value);
            }
        }

        #endregion


        #region -------------------- METHODS --------------------

        public void RotateKnob(KnobDirection direction, int numNotches = 1)
        {
            double angleDirection = direction == KnobDirection.Clockwise ? KnobDelta : -KnobDelta;

            // numNotches scales the step, so a negative count turns the knob the other way.
            angleDirection *= numNotches;

            double newAngle = Angle + angleDirection;

            // Example: from 'F' at 0 degrees, one counter-clockwise notch gives -36, which wraps
            // to 324, step 9, letter 'E'. One clockwise notch from 'E' gives 360, which wraps to
            // 0, letter 'F'.
            if (newAngle >= 360)
                newAngle -= 360;
            else if (newAngle < 0)
                newAngle = 360 + newAngle;

            // The wrapped angle is not stored directly; the letter setter snaps Angle to that
            // letter's step.
            SelectedLetter = AngleToLetter(newAngle);
        }


        private static char AngleToLetter(double angle)
        {
            // Truncation maps any angle inside a 36-degree band to one step, e.g. 100 degrees →
            // 2.77 → step 2 → 'H'.
            int steps = (int) (angle / KnobDelta);

            switch (steps)
            {
                case 0:
                    return 'F';
                case 1:
                    return 'G';
                case 2:
                    return 'H';
                case 3:
                    return 'L';
                case 4:
                    return DefaultLetter;
                case 5:
                    return 'A';
                case 6:
                    return 'B';
                case 7:
                    return 'C';
                case 8:
                    return 'D';
                case 9:
                    return 'E';
                default:
                    return DefaultLetter;
            }
        }

        /// <summary>
        /// Reverses AngleToLetter for the ten letters in the table and returns step × 36, e.g. 'L'
        /// → 3 × 36 = 108.
        /// </summary>
        private static double LetterToAngle(char letter)
        {
            int numSteps = 0;

            switch (letter)
            {
                case 'F':
                    numSteps = 0;
                    break;
                case 'G':
                    numSteps = 1;
                    break;
                case 'H':
                    numSteps = 2;
                    break;
                case 'L':
                    numSteps = 3;
                    break;
                case 'P':
                    numSteps = 4;
                    break;
                case 'A':
                    numSteps = 5;
                    break;
                case 'B':
                    numSteps = 6;
                    break;
                case 'C':
                    numSteps = 7;
                    break;
                case 'D':
                    numSteps = 8;
                    break;
                case 'E':
                    numSteps = 9;
                    break;
                default:
                    return 0d;
            }

            return numSteps * KnobDelta;
        }

        #endregion
    }
}
