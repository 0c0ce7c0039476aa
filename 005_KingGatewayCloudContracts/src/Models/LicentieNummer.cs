/*
 * Value type for a license number of at most eight ASCII digits, stored left-padded with zeros to
 * eight characters. IsValid, TryParse and the implicit string conversion all rely on the
 * constructor's ArgumentException. Equality accepts instances, strings and ints and falls back to
 * numeric comparison; the default instance holds null and equals blank text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace King.Gateway.CloudContracts.Models
{
    [TypeConverter(typeof(LicentieNummerConverters))]
    [DebuggerDisplay("Licentie {this.ToString()}")]
    public struct LicentieNummer : IEquatable<LicentieNummer>, IEquatable<string?>, IEquatable<int>, IEqualityComparer<LicentieNummer>, IComparable
    {
        /// <summary>
        /// Eight zero-padded digits, or null for Empty and default instances.
        /// </summary>
        private readonly string _licentieNummer;

        /// <summary>
        /// default(LicentieNummer) has a null inner string; ToString returns an empty string for
        /// it, and GetHashCode 0.
        /// </summary>
        public static LicentieNummer Empty;

        /// <summary>
        /// Checks null, then length over eight, then non-digits; valid input such as 123 is stored
        /// as 00000123.
        /// </summary>
        public LicentieNummer(string? licentieNummer)
        {
            if (licentieNummer == null) throw new ArgumentException("Het licentienummer moet gevuld zijn.");
            if (licentieNummer.Length > 8) throw new ArgumentException("Het licentienummer kan niet groter dan 8 karakters zijn.");
            if (!IsDigitsOnly(licentieNummer)) throw new ArgumentException("Het licentienummer mag alleen cijfers bevatten.");

            _licentieNummer = licentieNummer.PadLeft(8, '0');
        }

        /// <summary>
        /// Any constructor rejection, including null, turns into false.
        /// </summary>
        public static bool IsValid(string licentieNummer)
        {
            try
            {
                new LicentieNummer(licentieNummer);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Only ASCII 0 to 9 pass; other Unicode digits are rejected.
        /// </summary>
        private static bool IsDigitsOnly(string str)
        {
            foreach (var c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        public static bool TryParse(string licentieNr, out LicentieNummer licentieNummer)
        {
            // Set before trying so a failed parse hands back Empty.
            licentieNummer = Empty;
            try
            {
                licentieNummer = new LicentieNummer(licentieNr);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public override string ToString()
        {
            if (string.IsNullOrEmpty(_licentieNummer))
                return string.Empty;
            return _licentieNummer;
        }

        /// <summary>
        /// Runs the full constructor, so converting an invalid string throws ArgumentException.
        /// </summary>
        public static implicit operator LicentieNummer(string licentieNummer) => new(licentieNummer);

        public override int GetHashCode()
        {
            return _licentieNummer?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Boxed strings or ints compare false here even though typed overloads accept them.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // An object of any other type is not equal.
            return obj is LicentieNummer licentieNummer && Equals(licentieNummer);
        }

        /// <summary>
        /// Delegates to the string overload, so two default instances are equal through its blank
        /// rule.
        /// </summary>
        public bool Equals(LicentieNummer other)
        {
            return Equals(other._licentieNummer);
        }

        /// <summary>
        /// The int becomes text and matches numerically, so 123 equals the number stored as
        /// 00000123.
        /// </summary>
        public bool Equals(int other)
        {
            return Equals(other.ToString());
        }

        /// <summary>
        /// Null nullables and default instances all compare equal; otherwise Nullable Equals
        /// forwards to the object override.
        /// </summary>
        public static bool operator ==(LicentieNummer? licentieNummer1, LicentieNummer? licentieNummer2)
        {
            if (string.IsNullOrWhiteSpace(licentieNummer1?._licentieNummer) && string.IsNullOrWhiteSpace(licentieNummer2?._licentieNummer))
            {
                return true;
            }

            return licentieNummer1.Equals(licentieNummer2);
        }

        public static bool operator !=(LicentieNummer? licentieNummer1, LicentieNummer? licentieNummer2)
        {
            return !(licentieNummer1 == licentieNummer2);
        }

        /// <summary>
        /// Blank input equals only a blank instance; then exact text, then numeric value: 123 is
        /// not text-equal to 00000123, but both parse to 123, so true.
        /// </summary>
        public bool Equals(string? other)
        {
            if (string.IsNullOrWhiteSpace(other))
            {
                if (string.IsNullOrWhiteSpace(_licentieNummer))
                    return true;
                return false;
            }

            if (string.IsNullOrWhiteSpace(_licentieNummer)) return false;

            if (other == _licentieNummer) return true;

            if (int.TryParse(other, out var i))
            {
                // Eight digits at most, so parsing the stored text cannot overflow int.
                if (int.Parse(_licentieNummer) == i)
                    return true;
            }

            return false;
        }

        public bool Equals(LicentieNummer x, LicentieNummer y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(LicentieNummer obj)
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// Accepts an instance or a valid string and compares padded texts: against 45, the number
        /// 123 compares 00000123 with 00000045 and returns a positive value.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));

            string? str = null;
            LicentieNummer licentieNummer;
            if (obj is LicentieNummer)
            {
                licentieNummer = (LicentieNummer)obj;
                str = licentieNummer.ToString();
            }

            if (obj is string s && TryParse(s, out licentieNummer))
            {
                str = licentieNummer.ToString();
            }
            if (str == null)
            {
                throw new ArgumentException("Cannot compare the given value with a licenseNumber");
            }

            return this.ToString().CompareTo(str);
        }
    }
}
