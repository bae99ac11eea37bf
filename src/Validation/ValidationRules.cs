/*
 * WPF validation rules for text inputs: two Linux path formats, non-empty text and length bounds.
 * Each returns ValidResult, or a failed result carrying an InnerStrings message or a caught
 * exception's message.
 */
using System;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace 边缘网关lite版配置工具.Validation
{
    /// <summary>
    /// Accepts null, empty, or a relative path whose first character is a letter, digit or
    /// underscore, followed by those characters plus '/', with no "//". "a/b_c" and "a/" pass;
    /// "/a", "a//b" and "a-b" fail.
    /// </summary>
    public class LinuxRelativePathValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = (string)value;
            if (str == null)
            {
                return ValidationResult.ValidResult;
            }
            if (str == "" || (Regex.IsMatch(str, "^[a-zA-Z0-9_]+[a-zA-Z0-9_/]*$") && (!Regex.IsMatch(str, @"//"))))
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, InnerStrings.InnerStringPathIsNotIllegal);
            }
        }
    }
    /// <summary>
    /// Like the relative rule, but the path must start with '/' and have at least one more
    /// character: "/opt/x" passes, while "/" and "opt/x" fail.
    /// </summary>
    public class LinuxPathValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = (string)value;
            if (str == null)
            {
                return ValidationResult.ValidResult;
            }
            if (str == "" || (Regex.IsMatch(str, "^/[a-zA-Z0-9_/]+$") && (!Regex.IsMatch(str, @"//"))))
            {
                return ValidationResult.ValidResult;
            }
            else
            {
                return new ValidationResult(false, InnerStrings.InnerStringPathIsNotIllegal);
            }
        }
    }

    /// <summary>
    /// Unlike the other rules, null fails here, as does the empty string.
    /// </summary>
    public class StringNullValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            try
            {
                // A non-string value makes this cast throw InvalidCastException; the catch turns
                // that into a failed result.
                string str = (string)value;
                if (string.IsNullOrEmpty(str))
                {
                    return new ValidationResult(false, InnerStrings.InnerStringNullIllegal);
                }
                return ValidationResult.ValidResult;
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }
        }
    }
    /// <summary>
    /// Min and Max are inclusive and both default to 0, so unless they are set, every non-empty
    /// string fails; with Min 2 and Max 4, "ab" and "abcd" pass while "a" and "abcde" fail.
    /// </summary>
    public class StringLengthValidationRule : ValidationRule
    {
        private int _min;
        public int Min
        {
            get { return _min; }
            set { _min = value; }
        }
        private int _max;
        public int Max
        {
            get { return _max; }
            set { _max = value; }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string str = (string)value;
            // Null passes whatever Min is set to.
            if (str == null)
            {
                return ValidationResult.ValidResult;
            }
            try
            {
                if (str.Length>Max||str.Length<Min) 
                {
                    return new ValidationResult(false, InnerStrings.InnerStringStrLengthOutOfRange);
                }
                return ValidationResult.ValidResult;
            }
            catch (Exception e)
            {
                return new ValidationResult(false, "Illegal characters or " + e.Message);
            }
        }
    }
}
