/*
 * Reads and writes a model's equations through the host equation manager and turns each
 * ExternalException from a manager call into a CadInteropException. Equations are found by name:
 * GetAll re-reads the whole list on every call and splits each text into name and value, and list
 * positions serve as manager indexes. The three switch methods each set one manager setting and
 * return its previous state, which a caller can pass back to restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zenledex.Core.Exceptions;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Wraps the equation manager of a model. Equations are held as <c>"name" = value</c>.
    /// </summary>
    public class Equations : IEquations
    {
        internal SolidWorks.Interop.sldworks.EquationMgr ApiEquationMgr { get; }

        internal Equations(SolidWorks.Interop.sldworks.EquationMgr apiEquationMgr)
        {
            ApiEquationMgr = apiEquationMgr ?? throw new ArgumentNullException(nameof(apiEquationMgr));
        }

        public bool EnableAutoSolveOrder(bool enable)
        {
            try { bool old = ApiEquationMgr.AutomaticSolveOrder; ApiEquationMgr.AutomaticSolveOrder = enable; return old; }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public bool EnableAutoRebuild(bool enable)
        {
            try { bool old = ApiEquationMgr.AutomaticRebuild; ApiEquationMgr.AutomaticRebuild = enable; return old; }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public bool UseAngleDegrees(bool useDegrees)
        {
            try
            {
                // The old state counts as degrees only when the unit is exactly swDEGREES; any
                // other unit reads as false.
                bool old = (int)ApiEquationMgr.AngularEquationUnits == (int)swAngleUnit_e.swDEGREES;
                ApiEquationMgr.AngularEquationUnits = (int)(useDegrees ? swAngleUnit_e.swDEGREES : swAngleUnit_e.swRADIANS);
                return old;
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        // The name is the quoted left side, the value everything after the first '='.
        private static (string Name, string Value) Split(string equation)
        {
            int i = equation.IndexOf('=');
            // Only the outer quotes are stripped, and the value keeps any further '='. Example:
            // "Width" = 20 + 5 gives ("Width", "20 + 5"). A text with no '=' gives the trimmed
            // text as the name and an empty value.
            return i < 0 ? (equation.Trim().Trim('"'), string.Empty) : (equation.Substring(0, i).Trim().Trim('"'), equation.Substring(i + 1).Trim());
        }

        private List<(string Name, string Value)> GetAll()
        {
            // Indexes run from 0 to GetCount() - 1, so each list position matches the manager
            // index that SetEquation writes back to.
            try { return Enumerable.Range(0, ApiEquationMgr.GetCount()).Select(i => Split(ApiEquationMgr[i])).ToList(); }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public List<string> GetEquationNames() => GetAll().Select(e => e.Name).ToList();

        public string GetEquation(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            var all = GetAll();
            // Names match exactly and case-sensitively; with duplicate names the first one wins,
            // and an unknown name gives null instead of throwing.
            int index = all.FindIndex(e => e.Name == name);
            return index < 0 ? null : all[index].Value;
        }

        public void SetEquation(string name, string value)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (value == null) throw new ArgumentNullException(nameof(value));
            int index = GetAll().FindIndex(e => e.Name == name);
            try
            {
                // A new name is appended for all configurations; an existing one gets its value replaced.
                if (index < 0)
                {
                    // A negative result is raised as CadCallException. The text uses the quoted
                    // form that Split parses, so the name reads back unchanged.
                    if (ApiEquationMgr.Add3(-1, $"\"{name}\" = {value}", true, (int)swInConfigurationOpts_e.swAllConfiguration, null) < 0)
                        throw new CadCallException(nameof(ApiEquationMgr.Add3), name);
                }
                else
                {
                    // The whole equation text at that index is replaced, and the index is valid
                    // only while the manager's order matches the list just read.
                    ApiEquationMgr[index] = $"\"{name}\" = {value}";
                }
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }
    }
}
