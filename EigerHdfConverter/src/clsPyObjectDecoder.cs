/*
 * Converts Python ints and lists when Python.NET is asked for a plain object. Ints become Int32,
 * or Int64 when they do not fit, and lists become object[]. Each list element is converted again
 * as object, so nested lists and ints follow the same rules.
 */
using System;
using Python.Runtime;

namespace NorleTor
{
    /// <summary>
    /// Python.NET 2.x と同じ変換を 3.x で行う decoder (object への変換時):
    /// Python の list → object[] (要素も同様)、int → Int32 (範囲外は Int64)。
    /// clsEigerHdfPythonFunc の (object[]) / (int) キャストがこれを前提にしている。
    /// </summary>
    public class clsPyObjectDecoder : IPyObjectDecoder
    {
        public bool CanDecode(PyType objectType, Type targetType)
        {
            // Only conversions to object are claimed; requests for any other target type are not
            // handled here.
            return targetType == typeof(object);
        }

        public bool TryDecode<T>(PyObject pyObj, out T value)
        {
            value = default;
            object obj = null;
            if (PyInt.IsIntType(pyObj))
            {
                long lVal = pyObj.As<long>();
                // Example: 5 becomes int 5, while 3000000000 stays a long.
                obj = (lVal >= int.MinValue && lVal <= int.MaxValue) ? (object)(int)lVal : lVal;
            }
            else if (PyList.IsListType(pyObj))
            {
                object[] arrObj = new object[pyObj.Length()];
                for (int i = 0; i < arrObj.Length; i++)
                {
                    // Each element goes back through object conversion, so a list inside a list
                    // becomes a nested object[].
                    arrObj[i] = pyObj[i].AsManagedObject(typeof(object));
                }
                obj = arrObj;
            }
            else
            {
                // Other Python types, such as floats or strings, are declined.
                return false;
            }
            // CanDecode only accepts object, so T is object here and the cast cannot fail.
            value = (T)obj;
            return true;
        }
    }
}
