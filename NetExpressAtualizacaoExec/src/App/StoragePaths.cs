using System;

namespace App {
  /// <summary>
  /// All members are static; every name comes from App.ResourceStrings.DecodeString, so the literal
  /// text of each path part is not visible here.
  /// </summary>
  class StoragePaths {
    public static readonly string ConfigFileName = App.ResourceStrings.DecodeString(176);

    public static readonly string DataFileName = App.ResourceStrings.DecodeString(187);

    public static readonly string LogFileName = App.ResourceStrings.DecodeString(228);

    public static readonly string DataSubfolder = App.ResourceStrings.DecodeString(237);

    public static readonly string ExportFileName = App.ResourceStrings.DecodeString(262);

    public static readonly string DataFolderName = App.ResourceStrings.DecodeString(277);

    public static readonly string BaseFileName = App.ResourceStrings.DecodeString(286);

    public static string GetTimestampedPath()
    {
      var d = DateTime.Now;
      // DateTime.Now gives local time, so names follow the machine's clock and time zone. The
      // single read keeps all three formatted parts from the same instant.
      string s = (Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + App.ResourceStrings.DecodeString(1) + d.ToString(App.ResourceStrings.DecodeString(92))
        + d.ToString(App.ResourceStrings.DecodeString(101))
        + d.ToString(App.ResourceStrings.DecodeString(106))
        + App.ResourceStrings.DecodeString(111));
      return s;
    }

    public static string GetRootSegment()
    {
      var s = App.ResourceStrings.DecodeString(120);
      return s;
    }

    public static string GetFilePath()
    {
      var s = GetRootSegment() + App.ResourceStrings.DecodeString(173) + App.StoragePaths.BaseFileName;
      return s;
    }

    public static string GetDataDirectory()
    {
      // Built by plain concatenation under the roaming ApplicationData folder; nothing here
      // creates the directory.
      var s = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + App.ResourceStrings.DecodeString(173) + App.StoragePaths.DataSubfolder + App.ResourceStrings.DecodeString(173) + App.StoragePaths.DataFolderName;
      return s;
    }

    public static string GetDataFilePath()
    {
      var s = GetDataDirectory() + App.ResourceStrings.DecodeString(173) + App.StoragePaths.DataFileName;
      return s;
    }

  }
}
