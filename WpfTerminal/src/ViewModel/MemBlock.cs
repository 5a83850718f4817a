/*
 * Pairs a start address with a byte array; both fields are public.
 */
namespace WpfTerminal.ViewModel
{
    public class MemBlock
    {
        public uint Address;
        public byte[] Data;
    }
}
