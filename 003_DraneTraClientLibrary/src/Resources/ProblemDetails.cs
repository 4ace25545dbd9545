/*
 * Error body returned by the API. With Newtonsoft.Json, JSON members that match no property are
 * collected into Extensions, keyed case-sensitively.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DraneTra.ClientLibrary.Resources
{
    public class ProblemDetails
    {
        public string Type { get; set; }

        public string Title { get; set; }

        public int? Status { get; set; }

        public string Detail { get; set; }

        public string Instance { get; set; }

        [JsonExtensionData]
        public IDictionary<string, object> Extensions { get; } = new Dictionary<string, object>(StringComparer.Ordinal);
    }
}
