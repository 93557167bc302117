/*
 * Message severity: INFO is 1, WARN is 2, Error is 3; no member has 0.
 */
namespace TorroRia.BLL.Models
{
    public enum MessageTypeEnum
    { 
        INFO = 1,
        WARN = 2,
        Error = 3,
    }
}
