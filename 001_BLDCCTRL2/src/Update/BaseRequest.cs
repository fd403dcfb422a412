/*
 * Describes one update request: HTTP method, route, content type (JSON by default) and body.
 */
using RestSharp;

namespace BLDC_CTRL2.Update
{
    public class BaseRequest
    {
        public Method Method { get; set; }

        public string Route { get; set; }

        public string ContentType { get; set; } = "application/json";

        public object Parameter { get; set; }
    }
}
