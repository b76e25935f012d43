/*
 * Describes which devices and quality settings a recording uses, built from a server-supplied
 * preset plus the available devices, or from the devices currently chosen and active.
 * RecorderPresetMapping keeps per-user pairs of a RecorderPreset and a ServerPreset, and
 * ServerFolderMapping keeps a session group id per user. Both find entries by linear search on
 * UserID, update the first match, and append a new entry when none exists. The classes are marked
 * Serializable with public fields, so those fields form the stored shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talmevel.Media;
using Talmevel.Recorder.RecorderService;
using Talmevel.Server.Services;
using Windows = System.Windows.Forms;

namespace Talmevel.Recorder
{
    [Serializable]
    public class RecorderPreset
    {
        /// <summary>
        /// The device that carries the main recording; left null when the server preset allows no
        /// primary stream or its device type selects nothing.
        /// </summary>
        public RecordableDeviceDescription PrimaryDevice;
        /// <summary>
        /// Audio source used in place of the primary device's own audio; set only when another
        /// device supplies audio for the primary.
        /// </summary>
        public RecordableDeviceDescription OverrideAudioDevice;
        public List<RecordableDeviceDescription> SecondaryDevices = new List<RecordableDeviceDescription>();

        /// <summary>
        /// Starts as an empty group; ClearFolderInfo sets it to null, so readers must expect
        /// either.
        /// </summary>
        public SimpleSessionGroup SessionGroup = new SimpleSessionGroup();
        public string Title = "";

        public RecordingQualitySettings PrimarySettings;
        public RecordingQualitySettings SecondarySettings;

        public bool CaptureSystemAudio;

        public AdminPresetLock PrimaryPresetLock;
        public AdminPresetLock SecondaryPresetLock;

        /// <summary>
        /// Takes quality settings from a freshly constructed ServerPreset and leaves the device
        /// fields empty.
        /// </summary>
        public RecorderPreset()
        {
            ServerPreset sp = new ServerPreset();
            this.PrimarySettings = sp.PrimarySettings;
            this.SecondarySettings = sp.SecondarySettings;
        }

        /// <summary>
        /// Chooses devices according to the server preset's device type and copies its quality
        /// settings and system-audio flag; a device type other than the two handled leaves
        /// PrimaryDevice null.
        /// </summary>
        public RecorderPreset(ServerPreset serverPreset, IEnumerable<Recordable> devices)
        {
            if (serverPreset == null)
            {
                throw new ArgumentNullException("serverPreset");
            }
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            // Otherwise the field keeps the group created by its initializer.
            if (serverPreset.SessionGroupID != Guid.Empty)
            {
                SessionGroup = new SimpleSessionGroup
                {
                    publicID = serverPreset.SessionGroupID,
                    longName = serverPreset.SessionGroupLabel
                };
            }

            if (serverPreset.AllowPrimaryStream)
            {
                switch (serverPreset.DeviceType)
                {
                    case ServerPresetDeviceType.CaptureDeviceOnly:
                        // Candidates are video, streaming and virtual screen capture devices,
                        // excluding WolfVision ones, ordered by MediaType enum value. The lowest
                        // type wins, and because LINQ ordering is stable, ties keep the order the
                        // devices were passed in.
                        Recordable capture = (from d in devices where (d.Info.MediaType == DeviceMediaType.Video || d.Info.MediaType == DeviceMediaType.Streaming || d.Info.MediaType == DeviceMediaType.VirtualScreenCapture) && !d.IsWolfVisionDevice orderby d.Info.MediaType ascending select d).FirstOrDefault();
                        // A virtual screen capture is accepted as primary only when the preset
                        // allows modification; otherwise no primary device is set.
                        if (capture != null
                            && !(capture.Info.MediaType == DeviceMediaType.VirtualScreenCapture
                                    && !serverPreset.AllowModification))
                        {
                            PrimaryDevice = capture.Info;
                            // When the chosen capture device has no audio, the first audio-only
                            // device supplies it.
                            if (!capture.Info.ProvidesAudio)
                            {
                                // Only devices with audio and no video qualify, again taking the
                                // lowest MediaType.
                                Recordable screen = (from d in devices where d.Info.ProvidesAudio && !d.Info.ProvidesVideo orderby d.Info.MediaType ascending select d).FirstOrDefault();
                                if (screen != null)
                                {
                                    OverrideAudioDevice = screen.Info;
                                }
                            }
                        }
                        break;
                    case ServerPresetDeviceType.ScreenOnly:
                        // All candidates share one media type, so the first screen capture in the
                        // given order is used.
                        Recordable screenSelect = (from d in devices where d.Info.MediaType == DeviceMediaType.VirtualScreenCapture orderby d.Info.MediaType select d).FirstOrDefault();
                        if (screenSelect != null)
                        {
                            PrimaryDevice = screenSelect.Info;
                        }
                        break;
                }
            }

            if (serverPreset.CapturePPT)
            {
                // Only the DeviceID is filled in; the rest of the description keeps its defaults.
                SecondaryDevices.Add(new RecordableDeviceDescription { DeviceID = PowerPointRecorder.PPTDeviceID });
            }

            if (serverPreset.CaptureScreen)
            {
                // Captures the primary display's full bounds as read at construction time; a later
                // change of display layout is not reflected.
                SecondaryDevices.Add(new ScreenCaptureDeviceDescription(
                    Windows.Screen.PrimaryScreen.DeviceName,
                    Windows.Screen.PrimaryScreen.Bounds.Left,
                    Windows.Screen.PrimaryScreen.Bounds.Top,
                    Windows.Screen.PrimaryScreen.Bounds.Width,
                    Windows.Screen.PrimaryScreen.Bounds.Height,
                    Windows.Screen.PrimaryScreen.Primary, Recordable.ScreenCaptureDeviceID));
            }

            // Quality settings are copied regardless of AllowPrimaryStream or device type.
            this.PrimarySettings = serverPreset.PrimarySettings;
            this.SecondarySettings = serverPreset.SecondarySettings;

            this.CaptureSystemAudio = serverPreset.CaptureSystemAudio;
        }

        /// <summary>
        /// Builds a preset from the user's current choice. The video device, or failing that the
        /// audio device, becomes primary, and every other active device becomes secondary.
        /// recordingInfo is dereferenced, so it must not be null.
        /// </summary>
        public RecorderPreset(VideoDevice primaryVideo, Recordable primaryAudio, IEnumerable<Recordable> activeDevices,
            RecordingQualitySettings primaryQualitySettings, RecordingQualitySettings secondaryQualitySettings,
            RecordingInfo recordingInfo, bool captureSystemAudio)
        {
            // Copies the sequence so that removing the primaries leaves the caller's collection
            // untouched; a null activeDevices throws here.
            var otherDevices = new List<Recordable>(activeDevices);

            if (primaryVideo != null)
            {
                this.PrimaryDevice = primaryVideo.Info;

                // A single device chosen for both video and audio is not also recorded as the
                // override.
                if (primaryAudio != null && !ReferenceEquals(primaryAudio, primaryVideo))
                {
                    this.OverrideAudioDevice = primaryAudio.Info;
                }
            }
            else if (primaryAudio != null)
            {
                this.PrimaryDevice = primaryAudio.Info;
            }

            // Both primaries are taken out so they are not listed again as secondary. List.Remove
            // drops only the first occurrence and leaves the list unchanged when the item is
            // absent or null.
            otherDevices.Remove(primaryVideo);
            otherDevices.Remove(primaryAudio);

            foreach (Recordable activeDevice in otherDevices)
            {
                this.SecondaryDevices.Add(activeDevice.Info);
            }

            this.SessionGroup.publicID = recordingInfo.SessionGroupID;
            this.SessionGroup.longName = recordingInfo.SessionGroupLabel;
            this.PrimarySettings = primaryQualitySettings;
            this.SecondarySettings = secondaryQualitySettings;

            this.CaptureSystemAudio = captureSystemAudio;
        }
    }

    [Serializable]
    public class RecorderPresetMap
    {
        /// <summary>
        /// Key for the lookups in RecorderPresetMapping; either preset may be null when only the
        /// other one has been set.
        /// </summary>
        public Guid UserID = Guid.Empty;

        public RecorderPreset RecorderPreset;

        public ServerPreset ServerPreset;
    }

    [Serializable]
    public class RecorderPresetMapping
    {
        public List<RecorderPresetMap> Presets = new List<RecorderPresetMap>();

        /// <summary>
        /// Returns the recorder preset of the first map with this user, or null when there is no
        /// such map or only its server preset was set.
        /// </summary>
        public RecorderPreset GetRecorderPreset(Guid guUserID)
        {
            RecorderPreset pPreset = null;
            foreach (RecorderPresetMap pMap in Presets)
            {
                if (pMap.UserID == guUserID)
                {
                    pPreset = pMap.RecorderPreset;
                    break;
                }
            }

            return pPreset;
        }

        /// <summary>
        /// Replaces the recorder preset on an existing map and leaves its server preset alone; a
        /// new user gets a map whose server preset is null. A user therefore has at most one map
        /// while entries are added only through these setters.
        /// </summary>
        public void SetRecorderPreset(Guid guUserID, RecorderPreset pPreset)
        {
            foreach (RecorderPresetMap pMap in Presets)
            {
                if (pMap.UserID == guUserID)
                {
                    pMap.RecorderPreset = pPreset;
                    return;
                }
            }

            RecorderPresetMap pNewPresetMap = new RecorderPresetMap();
            pNewPresetMap.RecorderPreset = pPreset;
            pNewPresetMap.ServerPreset = null;
            pNewPresetMap.UserID = guUserID;

            Presets.Add(pNewPresetMap);
        }

        public ServerPreset GetServerPreset(Guid guUserID)
        {
            ServerPreset pPreset = null;
            foreach (RecorderPresetMap pMap in Presets)
            {
                if (pMap.UserID == guUserID)
                {
                    pPreset = pMap.ServerPreset;
                    break;
                }
            }

            return pPreset;
        }

        /// <summary>
        /// Mirrors SetRecorderPreset for the server half of the pair.
        /// </summary>
        public void SetServerPreset(Guid guUserID, ServerPreset pPreset)
        {
            foreach (RecorderPresetMap pMap in Presets)
            {
                if (pMap.UserID == guUserID)
                {
                    pMap.ServerPreset = pPreset;
                    return;
                }
            }

            RecorderPresetMap pNewPresetMap = new RecorderPresetMap();
            pNewPresetMap.RecorderPreset = null;
            pNewPresetMap.ServerPreset = pPreset;
            pNewPresetMap.UserID = guUserID;

            Presets.Add(pNewPresetMap);
        }

        /// <summary>
        /// Drops folder information from every stored preset: server presets clear their own, and
        /// recorder presets lose their session group entirely.
        /// </summary>
        public void ClearFolderInfo()
        {
            foreach (RecorderPresetMap pMap in Presets)
            {
                if (pMap.ServerPreset != null)
                {
                    pMap.ServerPreset.ClearFolderInfo();
                }
                if (pMap.RecorderPreset != null)
                {
                    pMap.RecorderPreset.SessionGroup = null;
                }
            }
        }
    }

    [Serializable]
    public class ServerFolderMap
    {
        public Guid UserID;

        public Guid SessionGroupID;
    }

    [Serializable]
    public class ServerFolderMapping
    {
        public List<ServerFolderMap> Folders = new List<ServerFolderMap>();

        /// <summary>
        /// Returns the first matching user's session group id, or the initial value when no map
        /// exists for the user.
        /// </summary>
        public Guid GetServerFolderId(Guid userId)
        {
            Guid folderId = Guid.Empty;

            foreach (ServerFolderMap folder in Folders)
            {
                if (folder.UserID == userId)
                {
                    folderId = folder.SessionGroupID;
                    break;
                }
            }

            return folderId;
        }

        /// <summary>
        /// Updates the first match in place or appends a new map, so repeated calls for one user
        /// keep a single entry.
        /// </summary>
        public void SetServerFolderId(Guid userId, Guid folderId)
        {
            ServerFolderMap folderMap = null;
            foreach (ServerFolderMap folder in Folders)
            {
                if (folder.UserID == userId)
                {
                    folderMap = folder;
                    folderMap.SessionGroupID = folderId;
                    break;
                }
            }

            if (folderMap == null)
            {
                folderMap = new ServerFolderMap
                {
                    UserID = userId,
                    SessionGroupID = folderId
                };

                this.Folders.Add(folderMap);
            }
        }
    }
}
