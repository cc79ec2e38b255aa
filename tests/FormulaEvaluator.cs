/*
 * Tokenizes a formula once, then evaluates it by recursive descent with one method per precedence
 * tier, reading names from a dictionary the caller supplies. Expr handles the trailing
 * conditional, Comparison handles a single == or <, Binary works through the table of operator
 * levels, Unary handles negation and indexing, and Primary handles literals, parentheses, calls
 * and names. The shared cursor pos advances as each method consumes tokens, and Run fails if any
 * token is left over. Values are boxed long, double or arrays, and comparisons yield 1 or 0 as
 * long.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// Evaluates the expression language of the host's calculated variables, as far as the
    /// adapter's generated formulas use it: integer literals, names, calls, indexing, unary minus,
    /// * + - &lt;&lt; &gt;&gt; &amp; | == &lt; and "a if c else b". Integers are 64-bit; shifts are logical.
    /// </summary>
    internal sealed class FormulaEvaluator
    {
        private readonly List<string> tokens;
        private readonly Dictionary<string, object> env;
        private int pos;

        public FormulaEvaluator(string text, Dictionary<string, object> env)
        {
            // Each token is a decimal number with an optional fraction, an identifier, one of <<,
            // >> or ==, or any other single non-space character; "x<<2" gives x, << and 2.
            tokens = Regex.Matches(text, @"\d+(\.\d+)?|[A-Za-z_]\w*|<<|>>|==|\S").Cast<Match>().Select(m => m.Value).ToList();
            this.env = env;
        }

        public object Run()
        {
            var value = Expr();
            // Leftover tokens mean trailing input the grammar did not consume; "1 2" stops after
            // the 1.
            if (pos != tokens.Count)
            {
                throw new FormatException("Unexpected " + tokens[pos]);
            }
            return value;
        }

        /// <summary>
        /// Null at the end of input never equals a token, so every check against a token fails
        /// there.
        /// </summary>
        private string Peek => pos < tokens.Count ? tokens[pos] : null;

        private void Expect(string token)
        {
            if (Peek != token)
            {
                throw new FormatException("Expected " + token + " at " + pos);
            }
            pos++;
        }

        /// <summary>
        /// The conditional binds loosest and nests to the right through the recursive else branch.
        /// Both branches are evaluated before choosing, and a NaN condition counts as true because
        /// NaN != 0.
        /// </summary>
        private object Expr()
        {
            var value = Comparison();
            if (Peek == "if")
            {
                pos++;
                var condition = Comparison();
                Expect("else");
                var other = Expr();
                return Convert.ToDouble(condition) != 0 ? value : other;
            }
            return value;
        }

        private object Comparison()
        {
            var left = Binary(0);
            if (Peek == "==" || Peek == "<")
            {
                var op = tokens[pos++];
                var right = Binary(0);
                // Both sides are compared as doubles, so 3 == 3.0 gives 1; only one comparison is
                // taken, so in a == b == c the second == is left over and Run throws.
                bool result = op == "==" ? Convert.ToDouble(left) == Convert.ToDouble(right) : Convert.ToDouble(left) < Convert.ToDouble(right);
                return result ? 1L : 0L;
            }
            return left;
        }

        /// <summary>
        /// Index 0 binds loosest: | first, then &amp;, shifts, + and -, and * tightest. Each level
        /// takes its operands from the next level.
        /// </summary>
        private static readonly string[][] Levels = { new[] { "|" }, new[] { "&" }, new[] { "<<", ">>" }, new[] { "+", "-" }, new[] { "*" } };

        private object Binary(int level)
        {
            if (level == Levels.Length)
            {
                return Unary();
            }
            var left = Binary(level + 1);
            // The loop makes operators within a level left-associative, so 8 - 3 - 2 gives 3.
            while (Peek != null && Levels[level].Contains(Peek))
            {
                var op = tokens[pos++];
                var right = Binary(level + 1);
                // Only * keeps double arithmetic; every other operator truncates doubles to long
                // first, so 2.5 + 1 gives 3.
                if (op == "*" && (left is double || right is double))
                {
                    left = Convert.ToDouble(left) * Convert.ToDouble(right);
                    continue;
                }
                long a = ToLong(left), b = ToLong(right);
                switch (op)
                {
                    case "|": left = a | b; break;
                    case "&": left = a & b; break;
                    case "<<": left = a << (int)b; break;
                    // Casting to ulong makes >> fill with zeros, so -1 >> 60 gives 15 rather than
                    // -1.
                    case ">>": left = (long)((ulong)a >> (int)b); break;
                    case "+": left = a + b; break;
                    case "-": left = a - b; break;
                    default: left = a * b; break;
                }
            }
            return left;
        }

        private object Unary()
        {
            if (Peek == "-")
            {
                pos++;
                var value = Unary();
                // Negation keeps a double as a double and turns anything else into a negated long.
                return value is double d ? (object)(-d) : -ToLong(value);
            }
            var result = Primary();
            // Indexing can repeat, as in a[0][1]; each index is a full expression, and the indexed
            // value must be an Array.
            while (Peek == "[")
            {
                pos++;
                int index = (int)ToLong(Expr());
                Expect("]");
                result = ((Array)result).GetValue(index);
            }
            return result;
        }

        private object Primary()
        {
            var token = tokens[pos++];
            if (token == "(")
            {
                var value = Expr();
                Expect(")");
                return value;
            }
            if (char.IsDigit(token[0]))
            {
                if (token.Contains("."))
                {
                    return double.Parse(token, CultureInfo.InvariantCulture);
                }
                // Integer literals are parsed as unsigned 64-bit and reinterpreted, so
                // 18446744073709551615 becomes -1.
                return unchecked((long)ulong.Parse(token, CultureInfo.InvariantCulture));
            }
            // A name followed by ( is a call with exactly one argument expression.
            if (Peek == "(")
            {
                pos++;
                var argument = Expr();
                Expect(")");
                return Call(token, argument);
            }
            // NaN is the only name resolved without the dictionary; any other name not in it makes
            // the lookup throw KeyNotFoundException.
            if (token == "NaN")
            {
                return double.NaN;
            }
            return env[token];
        }

        /// <summary>
        /// Doubles truncate toward zero, so -2.7 becomes -2; other values go through
        /// Convert.ToInt64.
        /// </summary>
        private static long ToLong(object value) => value is double d ? (long)d : Convert.ToInt64(value);

        private static object Call(string name, object argument)
        {
            switch (name)
            {
                case "long": return ToLong(argument);
                // Reverses the byte array BitConverter returns for the value.
                case "BEUInt64ToBytes": return BitConverter.GetBytes((ulong)ToLong(argument)).Reverse().ToArray();
                case "LEBytesToUInt64":
                // The byte-to-number conversions return one-element arrays, so a formula takes the
                // value with [0]; both UInt64 names read the bytes in BitConverter's order.
                case "BytesToUInt64": return new[] { (long)BitConverter.ToUInt64((byte[])argument, 0) };
                case "BytesToUInt32": return new[] { (long)BitConverter.ToUInt32((byte[])argument, 0) };
                case "UInt32ToBytes": return BitConverter.GetBytes((uint)ToLong(argument));
                case "UInt64ToBytes": return BitConverter.GetBytes((ulong)ToLong(argument));
                case "FP32ToBytes": return BitConverter.GetBytes((float)Convert.ToDouble(argument));
                case "FP64ToBytes": return BitConverter.GetBytes(Convert.ToDouble(argument));
                case "BytesToFP32": return new[] { (double)BitConverter.ToSingle((byte[])argument, 0) };
                case "BytesToFP64": return new[] { BitConverter.ToDouble((byte[])argument, 0) };
                default: throw new NotSupportedException(name);
            }
        }
    }
}
