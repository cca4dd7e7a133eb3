/*
 * Declares a disposable viewer contract that holds a settable IBody geometry and offers two
 * parameterless calls to show or hide it.
 */
using Zenledex.Core.Common.Geometry;
using System;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography;

namespace Zenledex.NumericalControl.Debug
{
    public interface IGeometryViewer : IDisposable
    {
        IBody Geometry
        {
            get;
            set;
        }

        void ViewBody();

        void HideBody();
    }
}
