/*
 * Holds the reflection and data helpers both test classes import statically: field access by name
 * up the type hierarchy, invoking private methods, walking a form's control tree, fetching a plot
 * window's chart and writing synthetic Guinier curves.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NorleTor;

namespace AnalysisTool.Tests
{
    /// <summary>Reflection on the program's forms, shared by the test classes.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Finds private and public, instance and static members alike.
        /// </summary>
        public const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>sDir/sName: q = 0.005..0.3 step 0.005, I = I0·exp(∓q²·30²/3) (iSign +1: rising), sigma 1 %, header "Q [A-1]"</summary>
        public static string WriteDat(string sDir, string sName, double dI0, int iSign = -1)
        {
            string sFile = Path.Combine(sDir, sName);
            List<string> arrLine = new List<string> { "# test curve", "# Q [A-1]\tI\tSigma" };
            // 60 rows, q from 0.005 to 0.3; 30²/3 = 300, so the exponent is iSign·q²·300, e.g. q
            // 0.3 falling gives I0·e^−27.
            for (int i = 1; i <= 60; i++)
            {
                double dQ = 0.005 * i, dI = dI0 * Math.Exp(iSign * dQ * dQ * 300);
                // Invariant culture keeps '.' as the decimal point; R writes each double so it
                // reads back exactly.
                arrLine.Add(string.Format(CultureInfo.InvariantCulture, "{0}\t{1:R}\t{2:R}", dQ, dI, dI * 0.01));
            }
            File.WriteAllLines(sFile, arrLine);
            return sFile;
        }

        public static Chart Chart(fmAnaPlt frm)
        {
            return (Chart)Get(frm, "chtMain");
        }

        /// <summary>
        /// Depth-first over the whole tree, each control before its children.
        /// </summary>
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
            // Walks up the base types, because GetField does not return private fields declared on
            // a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(sName, ANY);
                if (fi != null)
                {
                    return fi;
                }
            }
            // An unknown name throws instead of returning null.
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
            // Looked up by name only, so an overloaded name throws AmbiguousMatchException, and an
            // exception thrown by the method arrives wrapped in TargetInvocationException. An
            // object[] passed as the only argument becomes the whole argument list.
            return o.GetType().GetMethod(sName, ANY).Invoke(o, arrArg);
        }
    }
}
