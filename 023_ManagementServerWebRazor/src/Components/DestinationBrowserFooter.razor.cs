/*
 * Shows the path and media-name fields for a destination device and decides from the cascaded
 * agent and the chosen device type whether each field can be edited. Setting a new device type
 * runs OnDestinationDeviceTypeChanged. For cloud, Amazon S3 and S3-compatible types it clears the
 * context's media name and sets the old value aside. For any other type it puts that value back.
 * Path edits go to the parent as strings through PathChanged.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Jobs;
using Microsoft.AspNetCore.Components;
using System;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Components
{
    public partial class DestinationBrowserFooter : EditableContextWindow<DestinationDevice>
    {
        /// <summary>
        /// Holds the media name a cloud or S3 type cleared, so it can be restored when the user
        /// switches back to another type.
        /// </summary>
        private string previousMediaName;
        private Type destinationDeviceType;

        [CascadingParameter] private Agent Agent { get; set; }
        private bool IsCloudDevice => DestinationDeviceType == typeof(CloudDevice);
        private bool IsAmazonS3Device => DestinationDeviceType == typeof(AmazonS3Device);
        private bool IsAmazonS3CompatibleDevice => DestinationDeviceType == typeof(AmazonS3CompatibleDevice);
        /// <summary>
        /// Agent is read only when Editable is true. For example, an editable S3 device gives true
        /// while the agent is disconnected and false once it is connected.
        /// </summary>
        public bool PathEnabled => Editable && (!Agent.Connected || !IsAmazonS3Device && !IsAmazonS3CompatibleDevice && !IsCloudDevice);
        public bool MediaNameEnabled => Editable && !IsCloudDevice && !IsAmazonS3Device && !IsAmazonS3CompatibleDevice;

        [Parameter] public EventCallback<string> PathChanged { get; set; }
        [Parameter] public Type DestinationDeviceType
        {
            get => destinationDeviceType;
            set
            {
                // Ignores a repeated set of the same type, so the media name is not cleared or
                // restored on every parameter pass.
                if (destinationDeviceType == value)
                    return;

                destinationDeviceType = value;
                OnDestinationDeviceTypeChanged(destinationDeviceType);
            }
        }

        public async Task OnPathChanged(object path)
        {
            await PathChanged.InvokeAsync(path.ToString());
        }
        public void OnDestinationDeviceTypeChanged(Type destinationDeviceType)
        {
            this.destinationDeviceType = destinationDeviceType;

            // Without a context only the type is recorded, and the media name is left untouched.
            if (Context == null)
            {
                return;
            }

            if (this.destinationDeviceType == typeof(CloudDevice) ||
                this.destinationDeviceType == typeof(AmazonS3Device) ||
                this.destinationDeviceType == typeof(AmazonS3CompatibleDevice))
            {
                if (!string.IsNullOrEmpty(Context.MediaName))
                {
                    previousMediaName = Context.MediaName;
                }

                Context.MediaName = null;
            }
            else
            {
                // For example, a name of "A" saved on switching to CloudDevice returns here only
                // if the name is still empty, so a name typed in the meantime is kept.
                if (string.IsNullOrEmpty(Context.MediaName))
                {
                    Context.MediaName = previousMediaName;
                }
            }
        }
    }
}
