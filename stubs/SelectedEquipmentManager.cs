// Stand-in for the host's list of selected controllers: empty until the host selects one.
using System.Collections.Generic;

namespace SI.ControllerMode.Equipment
{
    public class SelectedEquipmentManager
    {
        public List<Equipment> SelectedEquipmentList { get; } = new List<Equipment>();

        /// <summary>
        /// True when the selected target is a UServer.
        /// </summary>
        public bool IsUServer { get; set; }
    }

    public class Equipment
    {
        public string Name { get; set; }
    }
}
