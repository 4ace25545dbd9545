/*
 * Adds per-field validation messages to the error body, keyed case-sensitively by field name.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace DraneTra.ClientLibrary.Resources
{
    public class ValidationProblemDetails : ProblemDetails
    {
        public IDictionary<string, string[]> Errors { get; set; } = new Dictionary<string, string[]>(StringComparer.Ordinal);
    }
}
