/*
 * Static log-in and log-out events that each start with an empty handler, so the Fire methods can
 * invoke them without a null check.
 */
namespace Member.Base
{
   public class Events
   {
      public Events()
      {
      }

      public static event NoParamsEventHandler UserLogIn = () => { };
      public static event NoParamsEventHandler UserLogOut = () => { };

      public static void FireUserLogIn()
      {
         UserLogIn();
      }

      public static void FireUserLogOut()
      {
         UserLogOut();
      }

      public delegate void NoParamsEventHandler();
   }
}
