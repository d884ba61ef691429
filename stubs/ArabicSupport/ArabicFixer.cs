// Stand-in for the ArabicSupport library: ArabicFixer.Fix puts Arabic and Farsi letters in their
// joined presentation forms and reverses the whole for a left-to-right text mesh.
using System;
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport {

	public static class ArabicFixer {
		// Each letter's isolated form, then its final, initial and medial forms; 1 form joins on no
		// side, 2 only to the letter before, 4 on both sides.
		static Dictionary<char,(int form, int count)> letters = Letters();

		static Dictionary<char,(int, int)> Letters() {
			Dictionary<char,(int, int)> d = new Dictionary<char,(int, int)>();
			Add(d, '\u0621', "12222424244444222244444444", 0xFE80);
			Add(d, '\u0641', "4444444224", 0xFED1);
			d['\u067E'] = (0xFB56, 4);
			d['\u0686'] = (0xFB7A, 4);
			d['\u0698'] = (0xFB8A, 2);
			d['\u06A9'] = (0xFB8E, 4);
			d['\u06AF'] = (0xFB92, 4);
			d['\u06CC'] = (0xFBFC, 4);
			return d;
		}

		static void Add(Dictionary<char,(int, int)> d, char first, string counts, int form) {
			for (int i = 0; i < counts.Length; i++) {
				d[(char)(first + i)] = (form, counts[i] - '0');
				form += counts[i] - '0';
			}
		}

		// The next letter in that direction, over the vowel marks.
		static int Neighbour(string s, int i, int step) {
			do { i += step; } while (i >= 0 && i < s.Length && s[i] >= '\u064B' && s[i] <= '\u0652');
			return i >= 0 && i < s.Length ? i : -1;
		}

		static int Joins(string s, int i) { return i >= 0 && letters.TryGetValue(s[i], out var l) ? l.count : 0; }

		public static string Fix(string s) {
			StringBuilder b = new StringBuilder();
			bool arabic = false;
			for (int i = 0; i < s.Length; i++) {
				if (!letters.TryGetValue(s[i], out var l)) { b.Append(s[i]); continue; }
				arabic = true;
				int n = Neighbour(s, i, 1);
				bool before = l.count > 1 && Joins(s, Neighbour(s, i, -1)) == 4;
				int alef = s[i] == '\u0644' && n >= 0 ? "\u0622\u0623\u0625\u0627".IndexOf(s[n]) : -1;
				if (alef >= 0) {
					b.Append((char)(0xFEF5 + alef * 2 + (before ? 1 : 0)));
					i = n;
					continue;
				}
				bool after = l.count == 4 && Joins(s, n) > 1;
				b.Append((char)(l.form + (before ? 1 : 0) + (after ? 2 : 0)));
			}
			if (!arabic) { return s; }
			char[] c = b.ToString().ToCharArray();
			Array.Reverse(c);
			return new string(c);
		}
	}
}
