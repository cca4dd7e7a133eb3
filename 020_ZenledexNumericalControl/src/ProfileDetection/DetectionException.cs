/*
 * Defines an exception type that takes only a message and passes it to the base Exception.
 */
using System;

namespace Zenledex.NumericalControl.ProfileDetection
{
   public class DetectionException : Exception
   {
      public DetectionException(string message) : base(message)
      {
      }
   }
}
