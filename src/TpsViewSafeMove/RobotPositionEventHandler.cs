namespace TpsViewSafeMove {
   using System;

   /// <summary>
   /// Delegate for NewRobotPositionEvent.
   /// </summary>
   public delegate void RobotPositionEventHandler (RobotPositionEventArgs e);

}
