/*
 * Holds one value, a request id, for a view to show.
 */
namespace App.Models
{
    public class ErrorViewModel
    {
        public string RequestId { get; set; }
    }
}
