// Stand-in for the light gun colorimeter link: no colorimeter is driven. LightGunCommand stays
// null until the host connects a light gun.
namespace CA410
{
    public class LightGunCommon
    {
        public static LightGunCommon Instance { get; } = new LightGunCommon();

        public LightGunCommand LightGunCommand { get; set; }
    }

    public class LightGunCommand
    {
        public bool IsConnected { get; set; }
    }
}
