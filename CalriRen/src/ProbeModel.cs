/*
 * A probe type's current draw at standby and while running, for 12 V and for 3 V supplies, plus
 * the smallest housing it fits, all set once by the constructor.
 */
namespace CalriRen
{
    public class ProbeModel
    {
        public string Model { get; }
        public float StandbyConsumption12V { get; }
        public float RunConsumption12V { get; }
        public float StandbyConsumption3V { get; }
        public float RunConsumption3V { get; }
        /// <summary>
        /// Uses the same Housing enum as the batteries do.
        /// </summary>
        public BatteryModel.Housing MinHousing { get; }

        public ProbeModel(string model, float standby12V, float run12V, float standby3V, float run3V, BatteryModel.Housing minHousing)
        {
            Model = model;
            StandbyConsumption12V = standby12V;
            RunConsumption12V = run12V;
            StandbyConsumption3V = standby3V;
            RunConsumption3V = run3V;
            MinHousing = minHousing;
        }
    }
}
