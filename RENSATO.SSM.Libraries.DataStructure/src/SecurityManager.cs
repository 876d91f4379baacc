namespace RENSATO.SSM.Libraries.DataStructure
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    public class SecurityManager
    {
        /// <summary>
        /// Numeric values are explicit and not contiguous. Callers that compare or store the
        /// integer depend on them.
        /// </summary>
        public enum PasswordStrength
        {
            Blank = 0,
            UserIDSame = 1,
            LengthUnderEight = 2,
            NoNumbers = 3,
            NoLetters = 4,
            LengthUnderTenAndNoSymbols = 5,
            RepeatedValue = 7,
            ConsecutiveValue = 8,
            ConsecutiveKeboard = 9,
            NeighboringKeys = 11,
            HighSecurity = 13
        }

        #region Variables
        private const int MinimumLength = 8;
        private const int MinimumLengthWithoutSymbols = 10;

        private const int RepeatLimitation = 4;
        private const int ConsecutiveLimitation = 4;
        private const int KeyboardConcecutiveLimitation = 4;

        private const int PatternWordMinimumLength = 2;

        /// <summary>
        /// Rows of 13, 12, 11 and 10 keys laid end to end. RowOf and ColumnOf depend on exactly
        /// these lengths.
        /// </summary>
        private const string KeyboardCharacters = @"1234567890-=\qwertyuiop[]asdfghjkl;'zxcvbnm,./";
        /// <summary>
        /// Must keep the same length and order as KeyboardCharacters, because ChangeShiftValues
        /// maps by index.
        /// </summary>
        private const string KeyboardShiftCharacters = @"!@#$%^&*()_+|QWERTYUIOP{}ASDFGHJKL:""ZXCVBNM<>?";
        
        private const string numbers = "[0-9]+";
        private const string letters = "[a-zA-Z]+";
        private const string symbols = "[~!@\\#$%<>^&*\\()\\-=+_|`\\'\\[\\]\\{\\}\".,;:/?\\\\]+";

        private static List<string> passwordList = new List<string>();
        #endregion

        private SecurityManager() 
        { 
        }
        
        /// <summary>
        /// 입력 받은 비밀번호가 안전한지 확인합니다.
        /// </summary>
        /// <param name="password"> 비밀번호 문자열 </param>
        /// <returns> 비밀번호 검사 결과 (Blank : 입력 값이 없는 것, HighSecurity : 모든 조건을 만족, 그 외 : 만족하지 못한 조건) </returns>
        public static PasswordStrength CheckPasswordStrength(string password)
        {
            if (string.IsNullOrEmpty(password)) { return PasswordStrength.Blank; }

            // 비밀번호 길이 체크
            // 비밀번호는 적어도 8자리 이상이어야 함. (00)
            if (password.Length < MinimumLength) { return PasswordStrength.LengthUnderEight; }

            // 비밀번호 복잡도 체크
            // 영문 대문자, 영문 소문자, 숫자, 특수문자 중 2가지 이상을 조합하여 만든 비밀번호는 적어도 10자리 이상이여야 함. (01)
            // or
            // 10자리 미만의 비밀번호는 3가지 이상을 조합하여야 함. (02)

            bool hasUpper = password.Any(char.IsUpper);
            bool hasLower = password.Any(char.IsLower);
            bool hasNumbers = Regex.IsMatch(password, numbers, RegexOptions.ECMAScript);
            bool hasSymbols = Regex.IsMatch(password, symbols, RegexOptions.ECMAScript);

            // Upper and lower use char.IsUpper and IsLower, so non-ASCII letters also count;
            // digits and symbols count only from the ASCII classes above.
            int matchCount = 0;
            if (hasUpper) matchCount++;
            if (hasLower) matchCount++;
            if (hasNumbers) matchCount++;
            if (hasSymbols) matchCount++;

            // Length is at least 8 here. From 10 characters two classes are enough, e.g.
            // "kqzmwtrp47"; at 8 or 9 three are needed.
            if (password.Length >= MinimumLengthWithoutSymbols && matchCount < 2) return PasswordStrength.NoNumbers;
            // After this only repetition and character-code runs are checked, so
            // ConsecutiveKeboard and NeighboringKeys are never returned here.
            if (password.Length < MinimumLengthWithoutSymbols && matchCount < 3) return PasswordStrength.LengthUnderTenAndNoSymbols;
            
            // 같은 문자의 반복 사용 체크
            if (IsRepeatedValue(password, RepeatLimitation)) return PasswordStrength.RepeatedValue;

            // 연속된 숫자는 사용 불가
            // 예) 0123456, 987654
            if (IsConsecutiveValue(password, ConsecutiveLimitation)) return PasswordStrength.ConsecutiveValue;

            return PasswordStrength.HighSecurity;
        }

        /// <summary>
        /// 같은 문자나 숫자를 입력 횟수 만큼 반복해서 사용했는지 확인합니다.
        /// </summary>
        /// <param name="input"> 입력 문자열 </param>
        /// <param name="count"> 반복된 문자나 숫자 개수 </param>
        /// <returns> 반복된 문자나 숫자 개수 만큼 포함하고 있으면 true, 없으면 false </returns>
        public static bool IsRepeatedValue(string input, int count)
        {
            // True when some window of count characters is one repeated character, e.g. "aaaa" for
            // count 4. A count of 0 or 1 gives true for any non-empty input, because the inner
            // loop makes no comparisons.
            int i, j;
            int inputLength = 0;

            if (string.IsNullOrEmpty(input)) { return false; }

            inputLength = input.Length;
            if (inputLength < count) { return false; }

            for (i = 0; i <= inputLength - count; i++)
            {
                bool result = true;
                for (j = i; j < i + count - 1; j++)
                {
                    if (!input[j].Equals(input[j + 1])) { result = false; }
                }
                if (result) { return result; }
            }

            return false;
        }

        /// <summary>
        /// 키보드 동일 한줄에 위치해 있는 연속된 문자나 숫자를 입력 횟수 만큼 사용했는지 확인 합니다.
        /// </summary>
        /// <param name="input"> 입력 문자열 </param>
        /// <param name="count"> 동일 한줄에 위치해 있는 문자나 숫자 개수 </param>
        /// <returns> 키보드 동일 한줄에 위치해 있는 문자나 숫자 개수 만큼 포함하고 있으면 true, 없으면 false </returns>
        public static bool IsConsecutiveKey(string input, int count)
        {
            // Rows are split by spaces, so a run that wraps from one row into the next does not
            // match. The reversed copy catches right-to-left runs such as "4321" or "poiu".
            string LeftKeyboardCharacters = @"`1234567890-=\ qwertyuiop[] asdfghjkl;' zxcvbnm,./";
            char[] charArrayLeftKeyboardCharacters = LeftKeyboardCharacters.ToArray();
            Array.Reverse(charArrayLeftKeyboardCharacters); // array reverse sort
            string RightKeyboardCharacters = new string(charArrayLeftKeyboardCharacters);

            if (string.IsNullOrEmpty(input)) { return false; }

            // Shifted characters are mapped to their base keys first, so "!@#$" and "QWER" match
            // like "1234" and "qwer".
            ChangeShiftValues(ref input);

            var inputLength = input.Length;
            if (inputLength < count) { return false; }

            for (var i = 0; i <= inputLength - count; i++)
            {
                var checkString = input.Substring(i, count);

                // 문자 추출값 체크
                if (LeftKeyboardCharacters.Contains(checkString) || RightKeyboardCharacters.Contains(checkString))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 연속된 문자나 숫자를 입력 횟수 만큼 사용했는지 확인합니다.
        /// </summary>
        /// <param name="input"> 입력 문자열 </param>
        /// <param name="count"> 연속된 문자나 숫자 개수 </param>
        /// <returns> 연속된 문자나 숫자 개수 만큼 포함하고 있으면 true, 없으면 false </returns>
        public static bool IsConsecutiveValue(string input, int count)
        {
            // The forward pass needs each character code to be one above the previous, e.g. "1234"
            // or "abcd" for count 4.
            int i, j;
            int inputLength = 0;

            if (string.IsNullOrEmpty(input)) { return false; }

            inputLength = input.Length;
            if (inputLength < count) { return false; }

            for (i = 0; i <= inputLength - count; i++)
            {
                var result = true;
                for (j = i; j < i + count - 1; j++)
                {
                    // symbols is searched as plain text, so any character in the pattern string,
                    // brackets and backslash included, ends a run.
                    if (symbols.Contains(input[j]))
                    {
                        result = false;
                    }

                    if (Convert.ToInt32(input[j]) + 1 != Convert.ToInt32(input[j + 1]))
                    {
                        result = false;
                    }
                }

                if (result) { return result; }
            }

            //// 뒤에서 연속된 문자 혹은 숫자 검사
            count--;
            // count was lowered by one because this pass indexes the window from its last
            // character. It finds descending runs such as "4321" or "dcba".
            for (i = inputLength - 1; i >= count; i--)
            {
                var result = true;
                for (j = i; j >= i - count + 1; j--)
                {
                    if (symbols.Contains(input[j]))
                    {
                        result = false;
                    }

                    if (Convert.ToInt32(input[j]) + 1 != Convert.ToInt32(input[j - 1]))
                    {
                        result = false;
                    }
                }

                if (result) { return result; }
            }
            return false;
        }

        /// <summary>
        /// True when a block of minimumLength up to half the length appears twice in a row, e.g.
        /// "abcabc" with a block of 3. minimumLength serves as the growing block size.
        /// </summary>
        public static bool IsIterativeValue(string input, int minimumLength)
        {
            int i;
            int len = 0;

            if (string.IsNullOrEmpty(input)) { return false; }

            len = input.Length;
            if (len < minimumLength) { return false; }

            for (int length = len / 2; (length >= minimumLength); minimumLength++)
            {
                for (i = 0; i <= len - minimumLength; i++)
                {
                    string param = input.Substring(i, minimumLength);
                    param = string.Format("{0}{1}", param, param);
                    if (input.Contains(param)) { return true; }
                }
            }

            return false;
        }

        /// <summary>
        /// 연속된 주변 문자나 숫자를 입력 횟수 만큼 사용했는지 확인합니다.
        /// </summary>
        /// <param name="input"> 입력 문자열 </param>
        /// <param name="count"> 연속된 문자나 숫자 개수 </param>
        /// <returns> 연속된 문자나 숫자 개수 만큼 포함하고 있으면 true, 없으면 false </returns>
        public static bool IsNeighboringValue(string input, int count)
        {
            // Each next character must be a neighbor of the one before it, e.g. "asdf". Shifted
            // characters are mapped to base keys first.
            int i, j;
            int inputLength = 0;

            if (string.IsNullOrEmpty(input)) { return false; }

            ChangeShiftValues(ref input);

            inputLength = input.Length;
            if (inputLength < count) { return false; }

            for (i = 0; i <= inputLength - count; i++)
            {
                bool result = true;
                for (j = i; j < i + count - 1; j++)
                {
                    if (!GetNeighboringKeys(input[j]).Contains(input[j + 1]))
                    {
                        result = false;
                    }
                }

                if (result) { return result; }
            }

            return false;
        }

        public static bool IsContainBadPassword(string input)
        {
            // The list is filled on the first call and kept in the static field for later calls.
            if(passwordList.Count == 0)
            {
                passwordList.Add("password");
                passwordList.Add("iloveyou");
                passwordList.Add("monkey");
                passwordList.Add("master");
                passwordList.Add("sunshine");
                passwordList.Add("superman");
                passwordList.Add("ashley");
                passwordList.Add("shadow");
                passwordList.Add("letmein");
                passwordList.Add("trustno1");
                passwordList.Add("bailey");
                passwordList.Add("michael");
                passwordList.Add("dragon");
                passwordList.Add("qazwsx");
                passwordList.Add("baseball");
                passwordList.Add("passw0rd");
            }
            

            // This is a case-sensitive substring test: "xpasswordx" matches, "Password" does not.
            if(passwordList.Exists(item => input.Contains(item)))
            {
                return true;
            }
           

            return false;
        }

        /// <summary>
        /// 키보드를 사용할 때 특정 키에 연속된 손가락으로 누를 수 있는 키를 가져옵니다.
        /// </summary>
        /// <param name="key"> 키보드 문자, 숫자 </param>
        /// <returns> 주변 키 문자열 </returns>
        public static string GetNeighboringKeys(char key)
        {
            // A distance below 2 takes direct neighbors (1) and diagonals (about 1.41) but not
            // keys two apart. For 's' this gives q, w, e, a, d, z, x, c. Only unshifted keys are
            // returned.
            StringBuilder result = new StringBuilder();

            foreach (char c in KeyboardCharacters.ToArray())
            {
                if (c != key && GetKeyDistance(c, key) < 2)
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// 쉬프트키로 전환된 문자를 매칭되는 기본 문자로 바꿉니다.
        /// </summary>
        /// <param name="input"> 입력 문자열 </param>
        private static void ChangeShiftValues(ref string input)
        {
            if (string.IsNullOrEmpty(input)) { return; }

            StringBuilder target = new StringBuilder();

            string in2 = input;
            foreach (char character in in2)
            {
                if (KeyboardShiftCharacters.Contains(character))
                {
                    target.Append(KeyboardCharacters[KeyboardShiftCharacters.IndexOf(character)]);
                }
                else
                {
                    // Characters not in the shift table, such as lowercase letters, digits and
                    // space, pass through unchanged.
                    target.Append(character);
                }
            }

            input = target.ToString();
        }

        #region Keyboard Eqation

        /// <summary>
        /// 키보드 특정키와 다른 키 사이의 거리를 구합니다.
        /// </summary>
        /// <param name="key1"> 키보드 문자, 숫자 </param>
        /// <param name="key2"> 키보드 문자, 숫자 </param>
        /// <returns> 거리 수 </returns>
        private static double GetKeyDistance(char key1, char key2)
        {
            return Math.Sqrt(
                Math.Pow(ColumnOf(key2) - ColumnOf(key1), 2) +
                Math.Pow(RowOf(key2) - RowOf(key1), 2));
        }

        /// <summary>
        /// 키보드 특정키에 위치한 행을 가져옵니다.
        /// </summary>
        /// <param name="key"> 키보드 문자, 숫자 </param>
        /// <returns> 줄 수 </returns>
        private static int RowOf(char key)
        {
            int i;
            // Subtracts row lengths 13, 12, 11 and 10 in turn. For 'a' at index 25: 25-13=12,
            // 12-12=0, 0-11<0, so row 2.
            int index = KeyboardCharacters.IndexOf(key);
            int rowLength = 13;

            for (i = 0; i < 4; i++)
            {
                index -= rowLength;
                if (index < 0)
                {
                    return i;
                }

                rowLength--;
            }
            return 0;
        }

        /// <summary>
        /// 키보드 특정 키에 위치한 열을 가져옵니다.
        /// </summary>
        /// <param name="key"> 키보드 문자, 숫자 </param>
        /// <returns> 배열 인덱스 </returns>
        private static int ColumnOf(char key)
        {
            int i;
            // The same walk returns the offset within the row, so 'a' ends at 0-11+11 = column 0.
            // A character not in the table has index -1 and lands at row 0, column -1, beside '1'.
            int index = KeyboardCharacters.IndexOf(key);
            int columnLength = 13;
            for (i = 0; i < 4; i++)
            {
                index -= columnLength;
                if (index < 0)
                {
                    return index + columnLength;
                }

                columnLength--;
            }
            return 0;
        }

        #endregion
    }
}
