/*
 * Turns a WPF Key plus the current keyboard state into a DecodedKey that describes the character
 * the key would type, using a fixed US-style mapping. DecodeKey reads Shift, Ctrl and Alt from
 * Keyboard and Caps Lock from Console. It sets the printable flag and Type from the modifiers,
 * then maps the key through a switch. Letters follow Caps Lock combined with Shift, digit-row and
 * punctuation keys follow only Shift, and numeric keypad keys ignore both.
 */
using System;
using System.Windows.Input;

namespace GARTENO.UI.Controls
{
    public static class KeyExtensions
    {
        /// <summary>
        /// Modifier state is read when this is called, not taken from the event that produced key,
        /// so it should be called while that key's event is being handled. Example: Shift+A with
        /// Caps Lock on gives 'a', and Shift+A with Caps Lock off gives 'A'.
        /// </summary>
        public static DecodedKey DecodeKey(this Key key)
        {
            var shiftPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
            // Caps Lock state comes from System.Console rather than from WPF's Keyboard class.
            var capsLock = Console.CapsLock;
            // isCapital is true when exactly one of Caps Lock and Shift is active (an
            // exclusive-or), so having both on yields lowercase.
            var isCapital = (capsLock && !shiftPressed) || (!capsLock && shiftPressed);
            var decodedKey = new DecodedKey
            {
                OriginalKey = key,
                AltPressed = Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt),
                CtrlPressed = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl),
                ShiftPressed = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)
            };
            
            // Any Ctrl or Alt chord is marked non-printable with Type 1, yet the switch below
            // still fills Character. So Ctrl+C carries 'c' alongside IsPrintable false, and
            // callers must check IsPrintable rather than Character.
            if (decodedKey.AltPressed || decodedKey.CtrlPressed)
            {
                decodedKey.IsPrintable = false;
                decodedKey.Type = 1;
            }
            else
            {
                // Without Ctrl or Alt the key is provisionally printable with Type 0. The default
                // branch below reverses this for keys that have no mapping.
                decodedKey.IsPrintable = true;
                decodedKey.Type = 0;
            }
            switch (key)
            {
            // Return maps to '\n' whatever modifiers are held.
            case Key.Return:
                decodedKey.Character = '\n';
                break;
            case Key.A:
                decodedKey.Character = isCapital ? 'A' : 'a';
                break;
            case Key.B:
                decodedKey.Character = isCapital ? 'B' : 'b';
                break;
            case Key.C:
                decodedKey.Character = isCapital ? 'C' : 'c';
                break;
            case Key.D:
                decodedKey.Character = isCapital ? 'D' : 'd';
                break;
            case Key.E:
                decodedKey.Character = isCapital ? 'E' : 'e';
                break;
            case Key.F:
                decodedKey.Character = isCapital ? 'F' : 'f';
                break;
            case Key.G:
                decodedKey.Character = isCapital ? 'G' : 'g';
                break;
            case Key.H:
                decodedKey.Character = isCapital ? 'H' : 'h';
                break;
            case Key.I:
                decodedKey.Character = isCapital ? 'I' : 'i';
                break;
            case Key.J:
                decodedKey.Character = isCapital ? 'J' : 'j';
                break;
            case Key.K:
                decodedKey.Character = isCapital ? 'K' : 'k';
                break;
            case Key.L:
                decodedKey.Character = isCapital ? 'L' : 'l';
                break;
            case Key.M:
                decodedKey.Character = isCapital ? 'M' : 'm';
                break;
            case Key.N:
                decodedKey.Character = isCapital ? 'N' : 'n';
                break;
            case Key.O:
                decodedKey.Character = isCapital ? 'O' : 'o';
                break;
            case Key.P:
                decodedKey.Character = isCapital ? 'P' : 'p';
                break;
            case Key.Q:
                decodedKey.Character = isCapital ? 'Q' : 'q';
                break;
            case Key.R:
                decodedKey.Character = isCapital ? 'R' : 'r';
                break;
            case Key.S:
                decodedKey.Character = isCapital ? 'S' : 's';
                break;
            case Key.T:
                decodedKey.Character = isCapital ? 'T' : 't';
                break;
            case Key.U:
                decodedKey.Character = isCapital ? 'U' : 'u';
                break;
            case Key.V:
                decodedKey.Character = isCapital ? 'V' : 'v';
                break;
            case Key.W:
                decodedKey.Character = isCapital ? 'W' : 'w';
                break;
            case Key.X:
                decodedKey.Character = isCapital ? 'X' : 'x';
                break;
            case Key.Y:
                decodedKey.Character = isCapital ? 'Y' : 'y';
                break;
            case Key.Z:
                decodedKey.Character = isCapital ? 'Z' : 'z';
                break;
            // Number-row keys use only Shift, so Caps Lock has no effect: D1 gives '1' and
            // Shift+D1 gives '!'.
            case Key.D0:
                decodedKey.Character = shiftPressed ? ')' : '0';
                break;
            case Key.D1:
                decodedKey.Character = shiftPressed ? '!' : '1';
                break;
            case Key.D2:
                decodedKey.Character = shiftPressed ? '@' : '2';
                break;
            case Key.D3:
                decodedKey.Character = shiftPressed ? '#' : '3';
                break;
            case Key.D4:
                decodedKey.Character = shiftPressed ? '$' : '4';
                break;
            case Key.D5:
                decodedKey.Character = shiftPressed ? '%' : '5';
                break;
            case Key.D6:
                decodedKey.Character = shiftPressed ? '^' : '6';
                break;
            case Key.D7:
                decodedKey.Character = shiftPressed ? '&' : '7';
                break;
            case Key.D8:
                decodedKey.Character = shiftPressed ? '*' : '8';
                break;
            case Key.D9:
                decodedKey.Character = shiftPressed ? '(' : '9';
                break;
            // OEM punctuation keys follow the same Shift-only rule and pair each key with its
            // shifted symbol; OemPlus gives '=' unshifted and '+' with Shift.
            case Key.OemPlus:
                decodedKey.Character = shiftPressed ? '+' : '=';
                break;
            case Key.OemMinus:
                decodedKey.Character = shiftPressed ? '_' : '-';
                break;
            case Key.Oem2:
                decodedKey.Character = shiftPressed ? '?' : '/';
                break;
            case Key.OemComma:
                decodedKey.Character = shiftPressed ? '<' : ',';
                break;
            case Key.OemPeriod:
                decodedKey.Character = shiftPressed ? '>' : '.';
                break;
            case Key.Oem4:
                decodedKey.Character = shiftPressed ? '{' : '[';
                break;
            case Key.Oem7:
                decodedKey.Character = shiftPressed ? '"' : '\'';
                break;
            case Key.Oem1:
                decodedKey.Character = shiftPressed ? ':' : ';';
                break;
            case Key.Oem3:
                decodedKey.Character = shiftPressed ? '~' : '`';
                break;
            case Key.Oem5:
                decodedKey.Character = shiftPressed ? '|' : '\\';
                break;
            case Key.Oem6:
                decodedKey.Character = shiftPressed ? '}' : ']';
                break;
            // Tab and Space ignore every modifier.
            case Key.Tab:
                decodedKey.Character = '\t';
                break;
            case Key.Space:
                decodedKey.Character = ' ';
                break;
            // Keypad digits and operators ignore Shift and Caps Lock, and Num Lock is never
            // consulted, so NumPad5 gives '5' in every state.
            case Key.NumPad0:
                decodedKey.Character = '0';
                break;
            case Key.NumPad1:
                decodedKey.Character = '1';
                break;
            case Key.NumPad2:
                decodedKey.Character = '2';
                break;
            case Key.NumPad3:
                decodedKey.Character = '3';
                break;
            case Key.NumPad4:
                decodedKey.Character = '4';
                break;
            case Key.NumPad5:
                decodedKey.Character = '5';
                break;
            case Key.NumPad6:
                decodedKey.Character = '6';
                break;
            case Key.NumPad7:
                decodedKey.Character = '7';
                break;
            case Key.NumPad8:
                decodedKey.Character = '8';
                break;
            case Key.NumPad9:
                decodedKey.Character = '9';
                break;
            case Key.Subtract:
                decodedKey.Character = '-';
                break;
            case Key.Add:
                decodedKey.Character = '+';
                break;
            case Key.Decimal:
                decodedKey.Character = '.';
                break;
            case Key.Divide:
                decodedKey.Character = '/';
                break;
            case Key.Multiply:
                decodedKey.Character = '*';
                break;
            // Any key not listed, such as the arrows, function keys or Escape, is forced to
            // non-printable Type 1 with Character '\0'. This overrides the printable flag set
            // above, even when no modifier is down.
            default:
                decodedKey.Type = 1;
                decodedKey.IsPrintable = false;
                decodedKey.Character = '\0';
                break;
            }
            return decodedKey;
        }

        /// <summary>
        /// Returned by value with public mutable fields, so changes a caller makes affect only its
        /// own copy.
        /// </summary>
        public struct DecodedKey
        {
            public Key OriginalKey;
            public bool IsPrintable;
            /// <summary>
            /// Character is '\0' only for unmapped keys; mapped keys keep their character even when
            /// IsPrintable is false.
            /// </summary>
            public char Character;
            public bool ShiftPressed;
            public bool CtrlPressed;
            public bool AltPressed;
            /// <summary>
            /// Type is 0 exactly when IsPrintable is true and 1 otherwise, because every branch
            /// sets the two together.
            /// </summary>
            public int Type;
            public String String;
        }
    }
}
