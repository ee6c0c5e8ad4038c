/*
 * Holds descriptive data that accompanies a payload; Created is stamped with the local time and
 * offset at construction, and callers can overwrite it.
 */
using System;

namespace DormeVik.Connectors.Hosted.Models
{
    public class HostedManifest
    {
        public HostedManifest()
        {
            Created = DateTimeOffset.Now;
        }

        public int PayloadVersion { get; set; }

        public string ApplicationVersion { get; set; }

        public string Username { get; set; }

        public string ServerEndpoint { get; set; }

        public string ConnectorName { get; set; }

        public DateTimeOffset Created { get; set; }
    }
}
