/*
 * Hosts a WCF push-notification service in an Azure web role. Clients register a user name with a
 * channel URI, and each send operation fans one message out to every stored channel as a raw,
 * toast or tile notification. Registrations live in a single static in-memory collection shared by
 * all service instances and are locked on every read and write, so they last only as long as the
 * role process. At startup the role copies the local-storage directory that the trace listener
 * writes its .svclog file into to diagnostics storage.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Text;
using System.Collections.ObjectModel;
using Microsoft.WindowsAzure.Diagnostics;
using Microsoft.WindowsAzure.ServiceRuntime;
using WindowsPhone.Recipes.Push.Messasges;

namespace MyPushNotificationWCFServiceWebRole
{
    public class WebRole : RoleEntryPoint
    {
        public override bool OnStart()
        {
            DiagnosticMonitorConfiguration config = DiagnosticMonitor.GetDefaultInitialConfiguration();
            // Collected directory contents are transferred to storage once a minute.
            config.Directories.ScheduledTransferPeriod = TimeSpan.FromMinutes(1);

            // Use the Local Storage resource for Trace Logs
            config.Directories.DataSources.Add(AzureLocalStorageTraceListener.GetLogDirectory());
            // The diagnostics monitor is started with the setting name of its storage connection
            // string, not the connection string itself.
            DiagnosticMonitor.Start("Microsoft.WindowsAzure.Plugins.Diagnostics.ConnectionString", config);

            return base.OnStart();
        }       
    }

    [DataContract]
    public class ServerInfo
    { 
        [DataMember]
        public string PushPattern { get; set; }

        [DataMember]
        public int Counter { get; set; }
    }

    public class PushService : IPushService
    {
        /// <summary>
        /// Shared by every call, and Collection is not thread-safe, so each method takes a lock on
        /// it before touching it.
        /// </summary>
        static Collection<Subscription> SubscriptionCollection = new Collection<Subscription>();

        public void Register(string userName, Uri channelUri)
        {
            lock (SubscriptionCollection)
            {
                // The user name is the key, so a second Register for "alice" replaces her channel
                // URI instead of adding a second entry.
                var subscription = SubscriptionCollection.Where(s => s.UserName == userName).FirstOrDefault();
                if (subscription != null)
                {
                    subscription.ChannelUri = channelUri;
                }
                else
                {
                    SubscriptionCollection.Add(new Subscription(userName, channelUri));
                }
            }
        }

        public void SendRaw(string msgdata)
        {
            lock (SubscriptionCollection)
            {
                foreach (var s in SubscriptionCollection)
                {
                    // A new message is built for each subscriber; ASCII encoding turns any
                    // non-ASCII character in msgdata into '?'.
                    var rawPushMessage = new RawPushNotificationMessage()
                    {
                        RawData = System.Text.Encoding.ASCII.GetBytes(msgdata),
                    };
                    // The send is started while the lock is held, so a Register call waits until
                    // every send has been started.
                    rawPushMessage.SendAsync(s.ChannelUri);
                }
            }
        }

        public void SendToast(string title, string msgdata)
        {
            lock (SubscriptionCollection)
            {
                foreach (var s in SubscriptionCollection)
                {
                    var toastMessage = new ToastPushNotificationMessage()
                    {
                        Title = title,
                        SubTitle = msgdata,
                    };
                    toastMessage.SendAsync(s.ChannelUri);
                }
            }
        }

        public void SendTileUpdate(string title, int count, Uri imageURI)
        {
            lock (SubscriptionCollection)
            {
                foreach (var s in SubscriptionCollection)
                {
                    var tileMessage = new TilePushNotificationMessage
                    {
                        Title = title,
                        BackgroundImageUri = imageURI,
                        Count = count,
                    };
                    tileMessage.SendAsync(s.ChannelUri);
                }
            }
        }
    }

    public class Subscription
    {
        public string UserName { get; set; }
        public Uri ChannelUri { get; set; }
        public Subscription(string userName, Uri channelUri)
        {
            UserName = userName;
            ChannelUri = channelUri;
        }
        /// <summary>
        /// The string must be an absolute URI; a relative one makes the Uri constructor throw
        /// UriFormatException.
        /// </summary>
        public Subscription(string userName, string channelUri)
            : this(userName, new Uri(channelUri, UriKind.Absolute))
        { }
    }

    public class AzureLocalStorageTraceListener : System.Diagnostics.XmlWriterTraceListener
    {
        /// <summary>
        /// The log file sits in the root of the local resource returned by GetLogDirectory.
        /// </summary>
        public AzureLocalStorageTraceListener()
            : base(
                Path.Combine(
                    GetLogDirectory().Path,
                    "MyPushNotificationWCFServiceWebRole.svclog")
            )
        { }


        public static DirectoryConfiguration GetLogDirectory()
        {
            // The same directory serves both as the listener's file location and as the
            // diagnostics data source, with a 10 MB quota, copied to the wad-tracefiles container.
            return new DirectoryConfiguration
            {
                Container = "wad-tracefiles",
                DirectoryQuotaInMB = 10,
                Path = RoleEnvironment.GetLocalResource("MyPushNotificationWCFServiceWebRole.svclog").RootPath
            };
        }
  }


/// <summary>
/// Declares the four operations that PushService implements and WCF exposes.
/// </summary>
[ServiceContract]
public interface IPushService
{
    [OperationContract]
    void Register(string userName, Uri channelUri);

    [OperationContract]
    void SendRaw(string msgdata);

    [OperationContract]
    void SendToast(string title, string msgdata);

    [OperationContract]
    void SendTileUpdate(string title, int count, Uri imageURI);
}

}
