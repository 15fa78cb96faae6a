// Stand-in for DOTween's DemiLib: nothing of it is used; this type only makes `using DG.DemiLib;` compile.
namespace DG.DemiLib
{
    public static class DemiLibStandIn
    {
    }
}
