// Stand-in for Google.Apis.Indexing.v3, the client of Google's Indexing API, which no registry serves here and whose
// service can't be reached from here. It keeps the notifications it is sent (URL, type, time) in memory and answers
// each with the metadata built from them, as the service does. Google.Apis.Auth / Google.Apis (Core) are the real packages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Google.Apis.Indexing.v3.Data;
using Google.Apis.Services;

namespace Google.Apis.Indexing.v3
{
    /// <summary>The Indexing API service; its credentials and name come in the usual initializer.</summary>
    public class IndexingService : BaseClientService
    {
        public IndexingService() : this(new Initializer()) { }
        public IndexingService(Initializer initializer) : base(initializer) { UrlNotifications = new UrlNotificationsResource(this); }

        public virtual UrlNotificationsResource UrlNotifications { get; }
        public override string Name => "indexing";
        public override string BaseUri => "https://indexing.googleapis.com/";
        public override string BasePath => "";
        public override string BatchUri => "https://indexing.googleapis.com/batch";
        public override string BatchPath => "batch";
        public override IList<string> Features => new string[0];
    }

    /// <summary>The urlNotifications resource: publish a notification, read a URL's metadata.</summary>
    public class UrlNotificationsResource
    {
        static readonly List<UrlNotification> received = new List<UrlNotification>();

        public UrlNotificationsResource(IClientService service) { }

        public virtual PublishRequest Publish(UrlNotification body) => new PublishRequest(body);
        public virtual GetMetadataRequest GetMetadata() => new GetMetadataRequest();

        /// <summary>The URL's latest update and removal; as the service, "not found" for a URL never notified.</summary>
        static UrlNotificationMetadata Metadata(string url)
        {
            lock (received)
            {
                var update = received.LastOrDefault(n => n.Url == url && n.Type == "URL_UPDATED");
                var remove = received.LastOrDefault(n => n.Url == url && n.Type == "URL_DELETED");
                if (update == null && remove == null)
                    throw new GoogleApiException("indexing", "Requested entity was not found.") { HttpStatusCode = HttpStatusCode.NotFound };
                return new UrlNotificationMetadata { Url = url, LatestUpdate = update, LatestRemove = remove };
            }
        }

        public class PublishRequest
        {
            readonly UrlNotification body;
            public PublishRequest(UrlNotification body) { this.body = body; }

            /// <summary>Keeps the notification with the time it came in and answers with the URL's metadata.</summary>
            public virtual PublishUrlNotificationResponse Execute()
            {
                lock (received) received.Add(new UrlNotification { Url = body.Url, Type = body.Type, NotifyTime = DateTime.UtcNow });
                return new PublishUrlNotificationResponse { UrlNotificationMetadata = Metadata(body.Url) };
            }
        }

        public class GetMetadataRequest
        {
            public virtual string Url { get; set; }
            public virtual UrlNotificationMetadata Execute() => Metadata(Url);
        }
    }
}

namespace Google.Apis.Indexing.v3.Data
{
    /// <summary>A notification: the URL, its type (URL_UPDATED or URL_DELETED) and when the service got it.</summary>
    public class UrlNotification
    {
        public virtual string Url { get; set; }
        public virtual string Type { get; set; }
        public virtual object NotifyTime { get; set; }
    }

    /// <summary>What the service knows of a URL: its latest update and removal notifications.</summary>
    public class UrlNotificationMetadata
    {
        public virtual string Url { get; set; }
        public virtual UrlNotification LatestUpdate { get; set; }
        public virtual UrlNotification LatestRemove { get; set; }
    }

    public class PublishUrlNotificationResponse
    {
        public virtual UrlNotificationMetadata UrlNotificationMetadata { get; set; }
    }
}
