using System;
using System.Collections.Generic;

using System.Text;

namespace HT_CheckProcess.lib
{
    /// <summary>
    /// Splits one CSV line into fields. Example: a,"b,""c""", gives a, then b,"c", then an empty
    /// last field.
    /// </summary>
    class CsvParser
    {
            public static List<string> Parse(string line)
            {
                bool inDoubleQuotes = false;
                bool lastCharWasDoubleQuote = false;

                // setup the output structures
                List<String> words = new List<string>();
                StringBuilder wordBuilder = new StringBuilder();

                // loop through each char in the line
                for (int i = 0, count = line.Length; i < count; i++)
                {
                    char c = line[i];

                    // A quote outside quotes always opens a quoted section, even mid-field, and is
                    // dropped; ab"c,d" gives the single field abc,d.
                    switch (c)
                    {
                        // a double quote - could potentially be an in-word
                        // double quote
                        case '\"':
                            // flips the state of being inside of double quotes
                            // but only if the last char wasnt a double quote as
                            // we want to push that to the retval

                            if (!inDoubleQuotes) inDoubleQuotes = true; // we were not, we are now
                            else
                            {
                                // Inside quotes, a quote followed by another quote is an escaped
                                // quote, and only the second one is appended.
                                if (!lastCharWasDoubleQuote)
                                {
                                    // last character wasnt a dbl quote, but the next might be
                                    // so lets wait and see
                                    if (i + 1 < line.Length && line[i + 1] == '\"')
                                        lastCharWasDoubleQuote = true;

                                    // the next was not a in-word
                                    // double quote so this was an ending double quote
                                    else inDoubleQuotes = false;
                                }
                                else
                                {
                                    // append the double quote we skipped, because it was in a word
                                    wordBuilder.Append(c);
                                    // clear the flag as we have dealt with this instance
                                    lastCharWasDoubleQuote = false;
                                }
                            }
                            break;

                        // a comma, which could be column data, or an inword character
                        case ',':
                            // if we are inside double quotes, then it is just
                            // inword data that we should append
                            if (inDoubleQuotes) wordBuilder.Append(c);

                            // if we are not, then it signifies another word
                            // save this one and ready the builder for another
                            else
                            {
                                words.Add(wordBuilder.ToString());
                                // Clears the builder so it can be reused for the next field.
                                wordBuilder.Length = 0;
                            }
                            break;

                        // any other char - append to the word
                        default:
                            wordBuilder.Append(c);
                            break;
                    }
                }

                // the last word is still in the word builder, empty where the line ends with a comma
                // or an empty quoted field
                if (wordBuilder.Length > 0 || line.Length > 0) words.Add(wordBuilder.ToString());

                return words;
            }
    }
}
