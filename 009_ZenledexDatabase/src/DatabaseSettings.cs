/*
 * Holds two process-wide path strings that any caller can set and read.
 */
using System;


namespace Zenledex.Database {

    public static class DatabaseSettings {

        public static String DatabasePath { get; set; }
        public static String MappingPath  { get; set; }
    }
}
