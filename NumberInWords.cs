/*
 * Spells an amount in euro cents as Bulgarian words. BG splits it into euros and cents, convert
 * splits the euros into millions, thousands and a last group, and to_words spells each group of 0
 * to 999 into one shared buffer. check_i tells convert whether a group already holds its own
 * conjunction, so that an "и" is placed before the last part only where none is there yet.
 */
namespace bus_ticket
{   // Модул, конвертиращ числа в текст на български език

    public static class NumberInWords
    {
        /// <summary>
        /// Used as the row index into x1: M is 0, F is 1, S is 2.
        /// </summary>
        enum Gender { M, F, S };   // спомагателни изброими типове

        /// <summary>
        /// Row 0 holds the plural forms, row 1 the singular; column 1 is thousands and column 2
        /// millions.
        /// </summary>
        static string[,] mantis = new string[2, 4] {
		    { "", "хиляди ", "милиона ", "милиарда "},
		    { "", "хилядa ", "милион ",  "милиард " }
        };

        static string[] x100 =
            { "", "сто ", "двеста ", "триста " };

        static string[] x10 =
            { "десет ", "единадесет ", "дванадесет " };

        static string[,] x1 = new string[3, 10] {
		    { "", "един", "два", "три",   "четири",  "пет",  "шест", "седем",     "осем",   "девет" },
		    { "", "една", "две", "три",   "четири",  "пет",  "шест", "седем",     "осем",   "девет" },
		    { "", "едно", "две", "три",   "четири",  "пет",  "шест", "седем",     "осем",   "девет" }
        };


        /// <summary>
        /// True when to_words will already put an "и" inside this group: 115, 120, 105 and 21 give
        /// true, while 5, 17, 20 and 100 give false.
        /// </summary>
        static bool check_i(uint num)
        {
            uint s = num/100;
            uint d = (num/10)%10;
            uint e = num%10;

            if (num != 0){
						
				if (d == 1){
					if (s != 0){
						return true;
					}
				}
				else {
					if (s != 0  &&  e == 0  &&  d > 1){
						return true;
					}
					else if (s != 0 || d != 0){
                        if (e != 0)
                        {
                            return true;
                        }
					}
				}
			}        
            return false;
        }

        // дадено е десеткова цифра от 000 до 999, трябва да се преобразува в текст
        // gender - дали се правят промени за мъжки, женски или среден род
        static void to_words(uint num, Gender gender, ref string buff)
        {
            uint s = num/100;
            uint d = (num/10)%10;
            uint e = num%10;
            // Length at the start of this group, so "и " is only inserted between words added by
            // this same call.
            int l = buff.Length;

            // стотици
            if (s > 0  &&  s <= 3){
                buff += x100[s];
            }
            else if (s > 3){
                buff += x1[0, s] + "стотин ";
            }
				
            // десетици 10..19
			if (d == 1){
                if (buff.Length > l)
                {
                    buff += "и ";
                }
                // 10 to 12 come from x10, and 13 to 19 are built from the digit, e.g. 14 gives
                // четири plus надесет; the return skips the units step.
                buff += (e < 3) ? x10[e] : x1[0, e] + "надесет ";
                return;
			}
            // 20..90
			else if (d > 1){
                // When units follow, the "и" goes before the units instead: 120 gives сто и
                // двадесет, while 125 gives сто двадесет и пет.
                if (buff.Length > l && e == 0)
                {
                    buff += "и ";
                }
                buff += (d == 2) ? "двадесет " : x1[0, d] + "десет ";
            }
            // единици
            if (e != 0){
                if (buff.Length > l)
                {
                    buff += "и ";
                }
                buff += x1[(int)gender, e] + " ";
            }
        }


        static int convert(uint num, Gender gender, ref string buff)
        {   // хилядици и милиони
            uint m = num/1000000;	// милиони
            uint ht = (num/1000)%1000;	// хиляди
            uint st = num%1000;		// стотици
		
            // Values of a billion or more are rejected and buff is left unchanged.
            if (m >= 1000){
                return 0;
            }
            else if (m > 0)
            {
                to_words(m, Gender.M, ref buff);
                buff += mantis[(m == 1) ? 1 : 0, 2];
                // After the millions, "и" is added when exactly one of the thousands or the last
                // group is non-zero and it has no inner "и": 1,000,005 gives един милион и пет.
                if ((ht != 0 && !check_i(ht) && st == 0) || (st != 0 && !check_i(st) && ht == 0))
                {
                    buff += "и ";
                }
            }
            if (ht > 0){
                // One thousand is the word alone; 2 to 999 thousand are spelled in the feminine,
                // e.g. 2000 gives две хиляди.
                if (ht > 1){
                    to_words(ht, Gender.F, ref buff);
                }
                buff += mantis[(ht == 1) ? 1 : 0, 1];
                if (st != 0 && !check_i(st))
                {
                    buff += "и ";
                }
            }
            if (st > 0){
                to_words(st, gender, ref buff);
            }
            return buff.Length;
        }

        // преобразува sum (сума в евроцентове) в текст на български език
        public static string BG(ulong sum)
        {
            string buff = "";
            // 123456 cents gives ints 1234 and cents 56, spelled as хиляда двеста тридесет и
            // четири евро и петдесет и шест е.ц.
            uint ints = (uint)(sum /100);
            uint cents = (uint)(sum % 100);
		
            if (ints != 0){
                convert(ints, Gender.S, ref buff);
                buff += "евро";
            }
            if (cents != 0){
                if (buff.Length != 0)
                {
                    buff += " и ";
                }
                to_words(cents, Gender.M, ref buff);
                buff += "е.ц.";
            }
            if (buff.Length == 0)
            {
                buff = "нула евро";
            }

            return buff;
        }
    }
}
