/*
 * Plain holder for a service reply's code, message and hash.
 */
namespace SyreRen
{
    class EncryptedpathServiceResponse
    {
        public string code { get; set; }
        public string message { get; set; }
        public string hash { get; set; }
    }
}
