/*
 * Describes a sensor type: its model, whether it sits inside or outside the probe, its consumption
 * and the probe text it supports, all fixed at construction.
 */
namespace CalriRen
{
    public enum SensorPosition { Internal, External }

    public class SensorModel
    {
        public string Model { get; }
        public SensorPosition Position { get; }
        public float Consumption { get; }
        public string ProbeSupported { get; }

        public SensorModel(string model, SensorPosition position, float consumption, string probeSupported)
        {
            Model = model;
            Position = position;
            Consumption = consumption;
            ProbeSupported = probeSupported;
        }
    }
}
