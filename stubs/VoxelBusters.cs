// Stand-in for the native share sheet plug-in (VoxelBusters.NativePlugins and .Utility): no sheet
// opens; the text is printed and the callback is told it was shared.
using System;
using VoxelBusters.Utility;

namespace VoxelBusters.Utility
{
    public delegate void ShareCompletion(NativePlugins.eShareResult result);
}

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { Shared }

    public class ShareSheet
    {
        public string Text;
    }

    public class NativeUI
    {
        public void SetPopoverPointAtLastTouchPosition() { }
    }

    public class NativeSharing
    {
        public void ShowView(ShareSheet sheet, ShareCompletion onCompletion)
        {
            Console.WriteLine("share sheet: " + sheet.Text);
            onCompletion(eShareResult.Shared);
        }
    }

    public static class NPBinding
    {
        public static readonly NativeUI UI = new NativeUI();
        public static readonly NativeSharing Sharing = new NativeSharing();
    }
}
