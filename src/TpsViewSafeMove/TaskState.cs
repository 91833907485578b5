/*
 * Internal task states, implicitly numbered None 0 through Pause 4.
 */
namespace TpsViewSafeMove {
   internal enum TaskState {
      None,
      Stopped,
      Running,
      Blocked,
      Pause
   }
}
