/*
 * Converts a dotted version string between Dstv and SSP numbering by shifting only its first
 * number by 2 and keeping the rest as it is, so Dstv 3.1 maps to SSP 5.1 and back. Blank input or
 * a non-numeric first part returns null.
 */
using System;

namespace VeltaRio {
 public static class DstvSSPVersionMapper {

  const int DstvToSSPDelta = +2;
  const int SSPToDstvDelta = -2;

  public static string GetAccordingSSPVersion(string dstvVersion) {
   return GetDeltaVersion(dstvVersion, DstvToSSPDelta);
  }

  public static string GetAccordingDSTVVersion(string sspVersion) {
   return GetDeltaVersion(sspVersion, SSPToDstvDelta);
  }


  private static string GetDeltaVersion(string versionString, int delta) {
   if(string.IsNullOrWhiteSpace(versionString)) return null;
   // "12.4.1" gives "12"; with delta +2 this becomes 14, and Substring keeps ".4.1", giving
   // "14.4.1".
   var mainVersionAsString = versionString.Split('.')[0];
   int mainVersion;
   var parseSucess = Int32.TryParse(mainVersionAsString, out mainVersion);
   if(parseSucess) {
    mainVersion += delta;
    return mainVersion + versionString.Substring(mainVersionAsString.Length);
   }
   else return null;

  }




 }
}
