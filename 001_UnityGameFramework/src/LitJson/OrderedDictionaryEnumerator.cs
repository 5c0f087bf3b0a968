/*
 * Adapts a generic enumerator over string-to-JsonData pairs to the non-generic
 * IDictionaryEnumerator interface. Movement and reset calls go straight to the wrapped enumerator,
 * and each read reshapes its current pair.
 */
using System.Collections;
using System.Collections.Generic;


namespace LitJson
{
    internal class OrderedDictionaryEnumerator : IDictionaryEnumerator
    {
        /// <summary>
        /// Every member reads through this enumerator, so MoveNext must have returned true before
        /// Entry, Key, Value or Current is read.
        /// </summary>
        IEnumerator<KeyValuePair<string, JsonData>> list_enumerator;


        public object Current {
            get { return Entry; }
        }

        public DictionaryEntry Entry {
            get {
                KeyValuePair<string, JsonData> curr = list_enumerator.Current;
                            // A new DictionaryEntry is built from the current pair on every
                            // access, and Current returns it boxed.
                            return new DictionaryEntry (curr.Key, curr.Value);
            }
        }

        public object Key {
            get { return list_enumerator.Current.Key; }
        }

        public object Value {
            get { return list_enumerator.Current.Value; }
        }


        public OrderedDictionaryEnumerator (
            IEnumerator<KeyValuePair<string, JsonData>> enumerator)
        {
            list_enumerator = enumerator;
        }


        public bool MoveNext ()
        {
            return list_enumerator.MoveNext ();
        }

        public void Reset ()
        {
            list_enumerator.Reset ();
        }
    }
}
