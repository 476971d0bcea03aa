using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NorleTor;

namespace AnalysisTool.Tests
{
    /// <summary>Reflection on the program's forms, shared by the test classes.</summary>
    internal static class Ui
    {
        public const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static Chart Chart(fmAnaPlt frm)
        {
            return (Chart)Get(frm, "chtMain");
        }

        public static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control cc in c.Controls)
            {
                yield return cc;
                foreach (Control ccc in Controls(cc))
                {
                    yield return ccc;
                }
            }
        }

        private static FieldInfo Field(object o, string sName)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(sName, ANY);
                if (fi != null)
                {
                    return fi;
                }
            }
            throw new MissingFieldException(o.GetType().Name, sName);
        }

        public static object Get(object o, string sName)
        {
            return Field(o, sName).GetValue(o);
        }

        public static void Set(object o, string sName, object value)
        {
            Field(o, sName).SetValue(o, value);
        }

        public static object Call(object o, string sName, params object[] arrArg)
        {
            return o.GetType().GetMethod(sName, ANY).Invoke(o, arrArg);
        }
    }
}
