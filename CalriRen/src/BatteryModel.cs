/*
 * Describes one battery type as a record of its model, voltage, capacity, supported probe text,
 * smallest fitting housing and self-discharge, all filled in by the constructor.
 */
namespace CalriRen
{
    public class BatteryModel
    {
        //HOUSING SIZE IN mm, VALUES IN SIZE ORDER
        public enum Housing { _0, _50, _75, _100 }

        public string Model { get; }
        /// <summary>
        /// Unlike the other figures, voltage has a public setter and can be changed after
        /// construction.
        /// </summary>
        public float Voltage { get; set; }
        public float Capacity { get; }
        public string ProbeSupported { get; }
        public Housing Min_Housing { get; }
        public int SelfDischarge { get; }

        public BatteryModel(string model, string description, float voltage, float capacity, string probeSupported, Housing minHousing, int selfDischarge)
        {
            Model = model;
            Voltage = voltage;
            Capacity = capacity;
            ProbeSupported = probeSupported;
            Min_Housing = minHousing;
            SelfDischarge = selfDischarge;
        }
    }
}
