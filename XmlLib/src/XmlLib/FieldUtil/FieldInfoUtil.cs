/*
 * Reads and writes object fields by name through reflection, covering public and non-public
 * instance fields. GetValue returns one field's value from an object. SetValue copies a source
 * field, or failing that a public property, into an integer field of a destination passed by ref,
 * converting the value to that field's integer type. The two methods share no state.
 */
using System;
using System.Reflection;

namespace XmlLib.FieldUtil
{
    public class FieldInfoUtil
    {

        /// <summary>
        /// When T is a class it needs a public parameterless constructor, because an instance is
        /// created before src replaces it.
        /// </summary>
        public static object GetValue<T>(T src, string fieldName)
        {
            var myType = typeof(T);
            var myDestObject = Activator.CreateInstance(myType);
            myDestObject = src;

            // Lookup uses the compile-time type T rather than src's runtime type, so a field
            // declared only in a derived class is not found.
            var myField = myType.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A missing field yields a boxed int 0, which callers cannot tell apart from a real
            // zero.
            if (myField == null)
                return 0;

            return myField.GetValue(myDestObject);
        }


        public static bool SetValue<T,X>(T src, string fieldSrc, ref X dst, string fieldDst)
        {
            var mySrcType = typeof(T);
            var myDestType = typeof(X);

            var mySrcObject = Activator.CreateInstance(mySrcType);
            var myDestObject = Activator.CreateInstance(myDestType);
            myDestObject = dst;

            // GetProperty with no binding flags finds public members only, and a source field of
            // the same name is used in preference to it.
            var mySrcPropertyField = mySrcType.GetProperty(fieldSrc);
            var mySrcField = mySrcType.GetField(fieldSrc, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var myDestField = myDestType.GetField(fieldDst, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // False only when a member is missing; a failed conversion or an unsupported
            // destination type still returns true.
            if ((mySrcField == null && mySrcPropertyField==null) || myDestField == null)
                return false;

            if (mySrcField != null)
            {
                var myValue = mySrcField.GetValue(src);
                // Conversion exceptions are swallowed. A long of 300 into a Byte field throws
                // OverflowException before anything is written, so dst stays unchanged. A string
                // "42" into an Int32 field stores 42.
                try
                {
                    // Only integer destination fields are written, the value converted to the
                    // destination field's type; other types leave dst unchanged.
                    switch (Type.GetTypeCode(myDestField.FieldType))
                    {
                        case TypeCode.Int16: myDestField.SetValue(myDestObject, Convert.ToInt16(myValue)); break;
                        case TypeCode.Int32: myDestField.SetValue(myDestObject, Convert.ToInt32(myValue)); break;
                        case TypeCode.Int64: myDestField.SetValue(myDestObject, Convert.ToInt64(myValue)); break;
                        case TypeCode.UInt16: myDestField.SetValue(myDestObject, Convert.ToUInt16(myValue)); break;
                        case TypeCode.UInt32: myDestField.SetValue(myDestObject, Convert.ToUInt32(myValue)); break;
                        case TypeCode.UInt64: myDestField.SetValue(myDestObject, Convert.ToUInt64(myValue)); break;
                        case TypeCode.Byte: myDestField.SetValue(myDestObject, Convert.ToByte(myValue)); break;
                    }

                    // When X is a value type, the field was written into a boxed copy, so this
                    // copy-back is what makes the change visible to the caller.
                    dst = (X)myDestObject;
                }
                catch { }
            }
            else
            {
                // The getter is called with no index arguments, then converted exactly as in the
                // field branch.
                var myValue = mySrcPropertyField.GetValue(src,null);
                try
                {
                    switch (Type.GetTypeCode(myDestField.FieldType))
                    {
                        case TypeCode.Int16: myDestField.SetValue(myDestObject, Convert.ToInt16(myValue)); break;
                        case TypeCode.Int32: myDestField.SetValue(myDestObject, Convert.ToInt32(myValue)); break;
                        case TypeCode.Int64: myDestField.SetValue(myDestObject, Convert.ToInt64(myValue)); break;
                        case TypeCode.UInt16: myDestField.SetValue(myDestObject, Convert.ToUInt16(myValue)); break;
                        case TypeCode.UInt32: myDestField.SetValue(myDestObject, Convert.ToUInt32(myValue)); break;
                        case TypeCode.UInt64: myDestField.SetValue(myDestObject, Convert.ToUInt64(myValue)); break;
                        case TypeCode.Byte: myDestField.SetValue(myDestObject, Convert.ToByte(myValue)); break;
                    }

                    dst = (X)myDestObject;
                }
                catch { }
            }
            // True is returned even if the conversion failed or the destination type was skipped.
            return true;
        }
    }
}
