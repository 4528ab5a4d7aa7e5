/*
 * Holds only the eBodyContext enumeration, whose thirteen members take the values 0 (kNormal)
 * through 12 (kMaxDetailed).
 */
namespace Autodesk.AdvanceSteel.Modeler {
  public class BodyContext {
    public enum eBodyContext {
      kNormal,
      kDetailed,
      kHull,
      kUnNotched,
      kSymbol,
      kCollision,
      kExactDetailing,
      kOverviewDetailing,
      kOverviewDetailingExact,
      kGTENormal,
      kNC,
      kUnNotchedHullBox,
      kMaxDetailed,
    }
  }
}
