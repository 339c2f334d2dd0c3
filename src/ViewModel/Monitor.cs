/*
 * Holds static image paths for the monitor background, one per configuration; the none, base and
 * heater entries share one pipe image and both HRP entries share the tank diagram.
 */
namespace LANVETEC.ViewModel
{
    public class Monitor
    {
        public Monitor()
        {
        }

        public static string BACKGROUND_IMAGE_NONE = "/Resources/Images/base_pipes.png";
        public static string BACKGROUND_IMAGE_BASE = "/Resources/Images/base_pipes.png";
        public static string BACKGROUND_IMAGE_HEATER = "/Resources/Images/base_pipes.png";
        public static string BACKGROUND_IMAGE_HRP = "/Resources/Images/Heatpump_diagram_with_tank.png";
        public static string BACKGROUND_IMAGE_HRP_HEATER = "/Resources/Images/Heatpump_diagram_with_tank.png";
    }
}
