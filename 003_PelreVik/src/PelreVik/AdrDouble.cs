using System.Collections.Generic;

namespace PelreVik
{
    /// <summary>
    /// IP адрес и адреса всех приборов проекта, которым он назначен (MainForm.CountIPEqual):
    /// два и более адреса - повтор IP адреса
    /// </summary>
    public class AdrDouble
    {
        public uint IP;
        public List<ulong> AdrF = new List<ulong>();

        public AdrDouble(uint ip, ulong adr)
        {
            IP = ip;
            AdrF.Add(adr);
        }

        public void AddDouble(ulong adr)
        {
            AdrF.Add(adr);
        }
    }
}
