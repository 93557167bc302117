/*
 * Operation outcome: OK is 1, Error is -1; no member has 0.
 */
namespace TorroRia.BLL.Models
{
    public enum StatusCodeEnum
    { 
        OK = 1, 
        Error = -1
    }
}
