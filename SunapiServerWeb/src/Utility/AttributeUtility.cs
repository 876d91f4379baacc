/*
 * Uses reflection to turn the public fields or properties of an object into dictionaries or lists
 * of strings. Callers pass the Type separately from the instance, so the instance may be null when
 * only static fields are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using Library.Logger;

namespace SunapiServerWeb.Utility
{
    public class AttributeUtility
    {
        /// <summary>
        /// Only string fields that carry AccessLevelAttribute and are not null or empty are
        /// included, keyed by their value. Two tagged fields with the same string make
        /// Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, AccessLevelType> GetAccessLevelList(Type t, object obj)
        {
            Dictionary<string, AccessLevelType> dict = new Dictionary<string, AccessLevelType>();
            FieldInfo[] fields = t.GetFields();
            foreach (FieldInfo field in fields)
            {
                foreach (Attribute attribute in field.GetCustomAttributes(true))
                {
                    if (attribute is AccessLevelAttribute)
                    {
                        string value = field.GetValue(obj) as string;

                        if (string.IsNullOrEmpty(value) == false)
                            dict.Add(value, ((AccessLevelAttribute)attribute).GetAccessLevel());
                    }
                }
            }

            return dict;
        }

        /// <summary>
        /// Each public property maps from its DisplayName (or its own name when it has none) to its
        /// value. A value that is not a string is stored as null, and a repeated key throws.
        /// </summary>
        public static Dictionary<string, string> GetDescriptionAttributeWithValue(object c)
        {
            PropertyInfo[] properties = c.GetType().GetProperties();

            Dictionary<string, string> dic = new Dictionary<string, string>();

            string value;

            foreach (PropertyInfo property in properties)
            {
                DisplayNameAttribute attr = property.GetCustomAttributes(typeof(DisplayNameAttribute), true).Cast<DisplayNameAttribute>().SingleOrDefault();

                value = c.GetType().GetProperty(property.Name).GetValue(c, null) as string;

                if (attr != null)
                    dic.Add(attr.DisplayName, value);
                else
                    dic.Add(property.Name, value);
            }

            return dic;
        }

        /// <summary>
        /// Null fields are skipped. Any exception, including a duplicate key or a failing ToString,
        /// makes the whole method return null rather than a partial dictionary.
        /// </summary>
        public static Dictionary<string, string> GetFieldWithValue(Type type, object obj)
        {
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                FieldInfo[] fields = type.GetFields();

                foreach (FieldInfo fieldInfo in fields)
                {
                    object value = fieldInfo.GetValue(obj);

                    if (value != null)
                    {
                        // For EventData, the text comes from its Value member rather than from the
                        // object's own ToString.
                        if (value.GetType() == typeof(EventData))
                        {
                            dic.Add(fieldInfo.Name, ((EventData)value).Value.ToString());
                        }

                        else if (value.GetType() == typeof(List<string>))
                        {
                            List<string> list = value as List<string>;
                            // Joins the list with commas and no spaces: ["a","b","c"] becomes
                            // "a,b,c", and an empty list gives "".
                            string csv = "";
                            for (int i = 0; i < list.Count; i++)
                            {
                                csv += string.Format("{0}", list[i]);
                                if (i < list.Count - 1)
                                    csv += ",";
                            }

                            dic.Add(fieldInfo.Name, csv);
                        }
                        else
                        {
                            dic.Add(fieldInfo.Name, value.ToString());
                        }

                    }
                }

                return dic;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Only string-valued public fields are returned, in the order given by GetFields. A
        /// failure returns null.
        /// </summary>
        public static List<string> GetValueStringList(Type type, object obj)
        {
            try
            {
                List<string> list = new List<string>();
                FieldInfo[] fields = type.GetFields();

                foreach (FieldInfo fieldInfo in fields)
                {
                    string value = fieldInfo.GetValue(obj) as string;

                    if (value != null)
                    {
                        list.Add(value);
                    }
                }

                return list;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Static fields are left out, so only instance field names appear.
        /// </summary>
        public static List<string> GetFieldNameList(Type type)
        {
            try
            {
                List<string> list = new List<string>();
                FieldInfo[] fields = type.GetFields();

                foreach (FieldInfo fieldInfo in fields)
                {
                    if (fieldInfo.IsStatic == false)
                    {
                        list.Add(fieldInfo.Name);
                    }
                }

                return list;
            }
            catch
            {
                return null;
            }
        }
    }
}
