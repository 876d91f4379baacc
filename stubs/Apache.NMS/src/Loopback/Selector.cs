// Stand-in for ActiveMQ's message selectors: the SQL-92 subset the callers write, e.g.
// ((CMS_UID = 'x') OR (CMS_GROUP_UIDabc is NOT NULL) OR (MESG_TYPE = 'BROADCAST')).
// Supports OR, AND, NOT, parentheses, IS [NOT] NULL and = <> < > <= >= between property names,
// 'strings' and numbers; a comparison with a missing property is false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Apache.NMS.Loopback
{
    internal class Selector
    {
        private readonly List<string> tokens = new List<string>();
        private int pos;
        private readonly Func<IDictionary<string, string>, bool> test;

        /// <summary>Parses the selector; an empty one accepts every message.</summary>
        public Selector(string selector)
        {
            if (string.IsNullOrWhiteSpace(selector))
            {
                test = p => true;
                return;
            }
            Tokenize(selector);
            test = ParseOr();
            if (pos != tokens.Count)
                throw new NMSException("Invalid selector near '" + tokens[pos] + "': " + selector);
        }

        public bool Matches(IDictionary<string, string> properties)
        {
            return test(properties);
        }

        private void Tokenize(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '\'')
                {
                    StringBuilder sb = new StringBuilder("'");
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'' && i + 1 < s.Length && s[i + 1] == '\'') { sb.Append('\''); i += 2; }
                        else if (s[i] == '\'') { i++; break; }
                        else sb.Append(s[i++]);
                    }
                    tokens.Add(sb.ToString());
                }
                else if (c == '(' || c == ')' || c == '=') { tokens.Add(c.ToString()); i++; }
                else if (c == '<' || c == '>' || c == '!')
                {
                    if (i + 1 < s.Length && (s[i + 1] == '=' || s[i + 1] == '>')) { tokens.Add(s.Substring(i, 2)); i += 2; }
                    else { tokens.Add(c.ToString()); i++; }
                }
                else
                {
                    int start = i;
                    while (i < s.Length && !char.IsWhiteSpace(s[i]) && "()=<>!'".IndexOf(s[i]) < 0) i++;
                    tokens.Add(s.Substring(start, i - start));
                }
            }
        }

        private string Peek() { return pos < tokens.Count ? tokens[pos] : null; }

        private bool Accept(string word)
        {
            if (pos < tokens.Count && string.Equals(tokens[pos], word, StringComparison.OrdinalIgnoreCase)) { pos++; return true; }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word)) throw new NMSException("Invalid selector: expected " + word);
        }

        private Func<IDictionary<string, string>, bool> ParseOr()
        {
            Func<IDictionary<string, string>, bool> left = ParseAnd();
            while (Accept("OR"))
            {
                Func<IDictionary<string, string>, bool> a = left, b = ParseAnd();
                left = p => a(p) || b(p);
            }
            return left;
        }

        private Func<IDictionary<string, string>, bool> ParseAnd()
        {
            Func<IDictionary<string, string>, bool> left = ParseNot();
            while (Accept("AND"))
            {
                Func<IDictionary<string, string>, bool> a = left, b = ParseNot();
                left = p => a(p) && b(p);
            }
            return left;
        }

        private Func<IDictionary<string, string>, bool> ParseNot()
        {
            if (Accept("NOT"))
            {
                Func<IDictionary<string, string>, bool> inner = ParseNot();
                // NOT only flips the inner result, so NOT (X = 'a') is true when X is missing. JMS
                // selectors use three-valued logic: a comparison with a missing property is
                // unknown, NOT of unknown stays unknown, and such a message is not selected.
                return p => !inner(p);
            }
            if (Accept("("))
            {
                Func<IDictionary<string, string>, bool> inner = ParseOr();
                Expect(")");
                return inner;
            }
            return ParseComparison();
        }

        private Func<IDictionary<string, string>, bool> ParseComparison()
        {
            Func<IDictionary<string, string>, string> left = ParseOperand();
            if (Accept("IS"))
            {
                bool negate = Accept("NOT");
                Expect("NULL");
                return p => (left(p) == null) != negate;
            }
            string op = Peek();
            if (op == null || Array.IndexOf(new[] { "=", "<>", "!=", "<", ">", "<=", ">=" }, op) < 0)
                throw new NMSException("Invalid selector: expected a comparison, found " + (op ?? "end"));
            pos++;
            Func<IDictionary<string, string>, string> right = ParseOperand();
            return p => Compare(left(p), op, right(p));
        }

        private Func<IDictionary<string, string>, string> ParseOperand()
        {
            string t = Peek();
            if (t == null) throw new NMSException("Invalid selector: operand missing");
            pos++;
            if (t.StartsWith("'")) { string lit = t.Substring(1); return p => lit; }
            double d;
            if (double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return p => t;
            return p => { string v; return p != null && p.TryGetValue(t, out v) ? v : null; };
        }

        private static bool Compare(string a, string op, string b)
        {
            if (a == null || b == null) return false;
            double x, y;
            // Two strings that both parse as numbers are compared as numbers, and other strings by
            // ordinal order, with any operator; for example '10' > 9 holds here. In JMS selectors
            // strings allow only = and <>, and a string property compared with a number literal
            // does not match.
            int c = double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
                    double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                ? x.CompareTo(y) : string.CompareOrdinal(a, b);
            switch (op)
            {
                case "=": return c == 0;
                case "<>": case "!=": return c != 0;
                case "<": return c < 0;
                case ">": return c > 0;
                case "<=": return c <= 0;
                default: return c >= 0;
            }
        }
    }
}
