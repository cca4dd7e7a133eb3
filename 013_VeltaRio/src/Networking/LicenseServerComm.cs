/*
 * Checks whether a license server answers, by calling a native library function from a worker task
 * with a two second limit.
 */
namespace VeltaRio.Networking {
	// Zählt als Netzwerk, da eine Anfrage an einen Networkteilnehmer geschickt wird!
	public class LicenseServerComm {

		[System.Runtime.InteropServices.DllImport(@"libs/Communicator.dll", EntryPoint = "AskServerStatus", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		public static extern int AskServerStatus(string server, int port);

		public static bool CheckLicenseServerConn(string server, int port) {
			var res = false;
			var communicatorTask = System.Threading.Tasks.Task.Run(() => AskServerStatus(server, port));
			// A timeout or a nonzero native result gives false. On a timeout the native call is
			// not cancelled and keeps running in the background.
			if (communicatorTask.Wait(new System.TimeSpan(0, 0, 2))) {
				res = communicatorTask.Result == 0;
			}
			return res;
		}
	}
}
