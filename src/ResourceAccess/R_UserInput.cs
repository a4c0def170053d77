/*
 * Shared loader for the order-drawing settings asset; its OnLoaded runs on the first Get.
 */
namespace SeltaVel.Core.ResourceAccess
{
   public class R_UserInput
   {
      public static ScriptableObjectLoader<SO_OrderDrawing> SO_OrderDrawing = new ScriptableObjectLoader<SO_OrderDrawing>("R_UserInput/SO_OrderDrawing");
   }
}
