using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using XdsObjects.XML_InnerObjects;

namespace XdsObjects
{
   /// <summary>
   /// Maps an International String typed object used in metadata
   /// Incorporates easy-to-use methods to facilitate the creation
   /// </summary>
   public class XdsInternationalString
   {
      private Dictionary<string, string> _Values = new Dictionary<string, string>();

      [Obsolete("This is only intended for internal use")]
      public XdsInternationalString()
      {
      }

      /// <summary>
      /// Constructor for easy creation
      /// </summary>
      /// <param name="s"></param>
      public XdsInternationalString(string s)
      {
         // A null string leaves the instance empty, so converting it back gives null.
         if (s != null)
            _Values.Add(XdsGlobal.DefaultLanguage, s);
      }

      internal XdsInternationalString(InternationalString IS)
      {
         if (IS != null && IS.LocalizedStrings != null)
            foreach (LocalizedString string_iterator in IS.LocalizedStrings)
            {
               var Lang = string_iterator.lang;
               if (Lang == null)
                  Lang = XdsGlobal.DefaultLanguage;
               // Null languages fall under the default language, and repeated languages are joined
               // with a space instead of replacing the earlier text.
               if (!_Values.ContainsKey(Lang))
                  _Values.Add(Lang, string_iterator.value);
               else
                  _Values[Lang] = _Values[Lang] + " " + string_iterator.value;

            }
      }

      /// <summary>
      /// Raw values for languages and strings
      /// </summary>
      public IEnumerable<KeyValuePair<string, string>> Values
      {
         get { return _Values; }
      }

      /// <summary>
      /// Builds an instance of an XdsInternationalString
      /// </summary>
      /// <param name="values">
      /// String containing the values concatenated as a block. First line contains the first language Id.
      /// Every consecutive couple of Pair lines contain a language and the string value
      /// </param>
      /// <returns>The builded object</returns>
      public static XdsInternationalString FromAllValues(string values)
      {
         return new XdsInternationalString() { AllValues = values };
      }

      /// <summary>
      /// Implicit convertion from string to XdsInternationalString
      /// </summary>
      /// <param name="String">the string to be converted</param>
      /// <returns>a new XdsInternational string</returns>
      public static implicit operator XdsInternationalString(string String)
      {
         if (String != null)
            return new XdsInternationalString(String);
         return null;
      }

      /// <summary>
      /// Implicit convertion to string using the internal Default language to be used
      /// </summary>
      /// <param name="InternationalString">The international string to be converted</param>
      /// <returns>the string corresponding with the default language</returns>
      public static implicit operator string(XdsInternationalString InternationalString)
      {
         if (InternationalString == null)
            return null;
         // Falls back from the default language to the empty key, then to the first stored value,
         // and gives null when nothing is stored.
         if (InternationalString._Values.ContainsKey(XdsGlobal.DefaultLanguage))
            return InternationalString._Values[XdsGlobal.DefaultLanguage];
         if (InternationalString._Values.ContainsKey(""))
            return InternationalString._Values[""];
         if (InternationalString._Values.Count > 0)
            return InternationalString._Values.Values.ToArray()[0];

         return null;
      }
      
      /// <summary>
      /// Overrides the Default String representation
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // Goes through the implicit string conversion, so this can return null.
         return this;
      }


      /// <summary>
      /// Converts to an InternationalString XDS Object
      /// </summary>
      /// <param name="source"></param>
      /// <returns></returns>
      internal static InternationalString ToInternationalString(XdsInternationalString source)
      {
         if (source != null)
         {
            // Entries with null values are dropped, and null is returned instead of an empty
            // InternationalString when none remain.
            var _Values = from b in source._Values
                          where b.Value != null
                          select b;
            if (_Values.Count() > 0)
            {
               var Out = new InternationalString();
               foreach (var value_iterator in _Values)
                  if (value_iterator.Value != null)
                     Out.LocalizedStrings.Add(new LocalizedString(value_iterator.Key, value_iterator.Value));
               return Out;
            }
         }

         return null;
      }
   
      /// <summary>
      /// Concatenates all values into a string and show it to the user.
      /// Use AllValues instead to assign new values in the form of the aforementioned string
      /// </summary>
      public string AllValues
      {
         get
         {
            var Sb = new StringBuilder();
            foreach (var value_iterator in _Values)
            {
               // Writes each key and its value on separate lines, which is the pairing the setter
               // reads back.
               Sb.AppendLine(value_iterator.Key);
               Sb.AppendLine(value_iterator.Value);
            }
            return Sb.ToString();
         }
         set
         {
            // Splits on CRLF, LF or CR and reads lines as key/value pairs, overwriting existing
            // keys and keeping the others. For "en\nHello\nfr\nBonjour\n" the split yields 5
            // lines, the loop stops at i < 4, and only (en, Hello) and (fr, Bonjour) are stored,
            // so the trailing line and any unpaired last line are ignored.
            var lines = Regex.Split(value, "\\r?\\n|\\r");
            int i = 0;
            while (i < lines.Length - 1)
            {
               _Values[lines[i]] = lines[i + 1];
               i += 2;
            }
         }
      }
      /// <summary>
      /// Compares with other XdsInternational string to check if 
      /// the have exactly the same values
      /// </summary>
      /// <param name="obj">The object to be compared</param>
      /// <returns>A boolean specifyng equality</returns>
      public override bool Equals(object obj)
      {
         var other = (XdsInternationalString)obj;
         if (other != null && _Values.Count == other._Values.Count)
         {
            for (int i = 0; i < _Values.Count; i++)
            {
               // Pairs are compared by position in enumeration order, so both instances must hold
               // the same pairs in the same order to be equal.
               if (_Values.Keys.ToArray()[i] != other._Values.Keys.ToArray()[i] ||
                  _Values.Values.ToArray()[i] != other._Values.Values.ToArray()[i])
               {
                  return false;
               }
            }

            return true;
         }
         return false;
      }

      public override int GetHashCode()
      {
         var Sb = new StringBuilder();
         foreach (var value_iterator in _Values)
         {
            // Hash covers every key and value in the same order Equals walks them.
            Sb.Append(value_iterator.Key + value_iterator.Value);
         }
         return Sb.ToString().GetHashCode();
      }

      /// <summary>
      /// Adds a value having a language identifier as a key
      /// </summary>
      /// <param name="Language">The language Id to use as a key</param>
      /// <param name="Value">The string itself</param>
      public void AddAdditionalLanguage(string Language, string Value)
      {
         // Replaces any value already stored for this language.
         _Values[Language] = Value;
      }
   }
}
