/*
 * Carries three plain strings, Version, Date and Content, with no notification or checks.
 */
using System;

namespace BLDC_CTRL2.Models
{
    public class HistoryDto
    {
        public string Version { get; set; }

        public string Date { get; set; }

        public string Content { get; set; }
    }
}
