/*
 * Wraps a SolidWorks equation manager. Each stored equation is a string of the form quoted name,
 * equals sign, expression. Reads by index split that string into name and expression. Name lookups
 * go through ListEquations, which rebuilds a fresh index-to-name map from the live count on every
 * call. InsertEquation and SetEquation write back in the same quoted-name form, so later reads can
 * split them again.
 */
using Zenledex.Core.Wrapper.Base;

using Convert = System.Convert;
using SwComp = SolidWorks.Interop.sldworks;
using SwConst = SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Durch Geeignete Methoden gleichungen erstellen und bearbeiten
    /// </summary>
    public class EquationManager : IWrapper, IHasConverter<EquationManager>
    {
        internal SwComp.EquationMgr SwEquationManager;
        object IWrapper.Data { get { return SwEquationManager; } set { SwEquationManager = (SwComp.EquationMgr)value; } }
        IConverter<EquationManager> IHasConverter<EquationManager>.GetConverter() { return Converter; }
        internal static IConverter<EquationManager> Converter { get; } = new WrapperConverter<SwComp.EquationMgr, EquationManager>();

        /// <summary>
        /// Both properties pass straight through to the wrapped manager without caching, so every
        /// read reflects its current state.
        /// </summary>
        public bool AutoSolveOrder { get { return SwEquationManager.AutomaticSolveOrder; } set { SwEquationManager.AutomaticSolveOrder = value; } }
        public bool AutoRebuild { get { return SwEquationManager.AutomaticRebuild; } set { SwEquationManager.AutomaticRebuild = value; } }

        /// <summary>
        /// Liste alle Eintragungen der angehörigen {@EquationMgr} EquationsMgr auf.
        /// </summary>
        public Dictionary<int, string> ListEquations()
        {
            // Keys run from 0 to GetCount() minus 1, and each value is the bare name with quotes
            // removed. An empty manager yields an empty dictionary.
            return Enumerable.Range(0, SwEquationManager.GetCount()).ToDictionary(i => i, i => SplitEquationStr(SwEquationManager[i]).Name);
        }

        public string GetEquation(int index)
        {
            var count = SwEquationManager.GetCount();
            // The index is checked against the live count before the indexer is used, so an
            // out-of-range index raises ArgumentOutOfRangeException.
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return SplitEquationStr(SwEquationManager[index]).Equation;
        }

        /// <summary>
        /// Gebe Den Index des Vorhandenen Equation zurück.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetEquationIndexByName(string name)
        {
            var nameList = ListEquations();
            // Both sides are lowercased, so "Width" matches "width". The result is the key of the
            // first matching entry.
            var indexWhere = nameList.Where(P => P.Value.ToLower() == name.ToLower());
            var countWhere = indexWhere.Select(P => P.Key);
            // With no match this returns -1, so a missing name cannot be taken for a valid index.
            var result = countWhere.DefaultIfEmpty(-1).First();
            return result;
        }

        /// <summary>
        /// True wenn Equation vorhanden ist.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool HasEquation(string name)
        {
            var list = ListEquations();
            // Unlike GetEquationIndexByName, this comparison is case-sensitive and ordinal, so
            // "Width" and "width" count as different names.
            var containes = list.Where(P => string.Equals(P.Value, name));
            var containesCount = containes.Count();
            if (containesCount > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fügen Sie einer Gleichungsverwaltung eine neue Gleichung hinzu.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public void InsertEquation(string left, string right)
        {
            // The name is wrapped in quotes and joined to the expression. For example, left
            // "Width" and right "20mm" give "\"Width\" = 20mm". A negative return value is turned
            // into an InvalidOperationException.
            var result = SwEquationManager.Add3(-1, $"\"{left}\" = {right}", false, (int)SwConst.swInConfigurationOpts_e.swAllConfiguration, null);
            if (result < 0)
            {
                throw new InvalidOperationException("Equation could not be added.");
            }
        }

        public void SetEquation(int index, string equation)
        {
            var count = SwEquationManager.GetCount();
            if (index < 0 || index >= count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            if (equation == null)
            {
                throw new System.ArgumentNullException("equation");
            }
            // Only the expression is replaced and the existing name is kept. For example, stored
            // "\"D1\" = 5" with equation "10" becomes "\"D1\" = 10".
            var key = SplitEquationStr(SwEquationManager[index]).Name;
            var newEquation = $"\"{key}\" = {equation}";
            ((SwComp.IEquationMgr)SwEquationManager)[index] = newEquation;
        }

        private (string Name, string Equation) SplitEquationStr(string equationStr)
        {
            // The string is split at every '=', but only the part before the first one is used as
            // the name. The expression is taken by Substring from just after that first '=', so
            // any later '=' stays inside the expression.
            var names = equationStr.Split('=');
            var equation = equationStr.Substring(names[0].Length + 1).TrimStart(' ');
            // For "\"Width\" = 20mm", names[0] is "\"Width\" ". TrimStart removes the leading
            // quote, and TrimEnd removes the trailing space and quote, leaving "Width". The
            // expression is "20mm".
            return (names[0].TrimStart('\"').TrimEnd(' ', '\"'), equation);
        }

        /// <summary>
        /// Ausfüren der gesamten Berechnungen
        /// </summary>
        public void EvaluateAll()
        {
            SwEquationManager.EvaluateAll();
        }

        public bool Delete(int index)
        {
            var value = SwEquationManager.Delete(index);
            // The call counts as successful only when the underlying Delete returns 0. Any other
            // value gives false.
            return value == 0;
        }
    }
}
