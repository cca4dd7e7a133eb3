/*
 * Command that sends a SHOW request naming an initial XML or Lisp file, with both the extension
 * and the file's existence checked when it is constructed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VelriVan.Connection.Results;

namespace VelriVan.Connection.Commands
{
    internal class Show : Command
    {
        internal Okay Result { get; private set; }
        internal string InitPath { get; }

        internal Show(string initPath)
        {
            // Upper-casing makes the check case-insensitive, so "init.xml" and "init.LSP" both
            // pass.
            var extension = Path.GetExtension(initPath).ToUpper();
            if (extension != ".XML" && extension != ".LSP")
                throw new ArgumentException("The initial file must be either an XML or Lisp document.", "initPath");

            // The file must exist locally when the command is built, not just when it is sent.
            if (!File.Exists(initPath))
                throw new FileNotFoundException("The given initial file does not exist.", initPath);

            InitPath = initPath;
        }

        internal override string Serialize()
        {
            // The path is wrapped in double quotes, e.g. SHOW "C:\in.xml".
            return $"SHOW \"{InitPath}\"\r\n\r\n";
        }

        internal override void SetResult(IList<byte> response)
        {
            Result = new Okay(response);
        }
    }
}
