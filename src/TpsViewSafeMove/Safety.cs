namespace TpsViewSafeMove {
   using System;
   using DRAVEVIO.Robotics.SafeMove;
   using DRAVEVIO.Robotics.Controllers;
   using DRAVEVIO.Robotics.Controllers.SafeMoveDomain;
   using System.Net.Sockets;
   using Microsoft.Win32;
   using System.Security.Cryptography;
   using DRAVEVIO.Robotics.Helper;
   using DRAVEVIO.Robotics.Tps.Script;
   using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
   using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
   using DRAVEVIO.Robotics.Controllers.RapidDomain;
   using DRAVEVIO.Robotics.Controllers.RapidDomain.Constants;

   /// <summary>
   /// The different types of safety control unit.
   /// </summary>
   public enum SafetyCtrlType {
      /// <summary>No safety control unit present.</summary>
      None = 0,
      /// <summary>One safety control unit present.</summary>
      Basic,
      /// <summary>Two safety control units present.</summary>
      Premium
   }

   /// <summary>
   /// The different statuses for SafeMove.
   /// </summary>
   [Flags]
   public enum SafetyStatus {
      /// <summary>OK status.</summary>
      OK = 0x0001,
      /// <summary>Warning status.</summary>
      Warning = 0x0002,
      /// <summary>Error status.</summary>
      Error = 0x0004,
      /// <summary>STZ error status.</summary>
      ErrorSTZ = 0x0008,
      /// <summary>SAR error status.</summary>
      ErrorSAR = 0x0010,
      /// <summary>MTZ error status.</summary>
      ErrorMTZ = 0x0020,
      /// <summary>MAR error status.</summary>
      ErrorMAR = 0x0040,
      /// <summary>MST error status.</summary>
      ErrorMST = 0x0080,
   }
}
