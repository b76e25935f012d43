/*
 * Converts a deserialized OpenVideoSession into a UCSSession. The session keeps its content in two
 * parallel arrays: Items holds the values and ItemsElementName holds the matching element names at
 * the same positions. The public ConvertOpenVideoSessionToUCSSession calls one private converter
 * per section, and each converter finds its elements by name through the lookup helpers at the
 * top. Single-valued sections use only the first match, while markers and attachments use every
 * match. Only a missing title throws; other absent sections become null, an empty array or an
 * empty string, depending on the converter.
 */
namespace Talmevel.Common.OpenVideo {
    using Talmevel.Server.Services.UCS;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using C = Talmevel.Server.Services.UCS;

    /// <summary>
    /// Logic for OpenVideoSessionExtensionMethods
    /// </summary>
    public static class OpenVideoSessionExtensionMethods {
        /// <summary>
        /// Returns the position of every name that equals the given text, in ascending order, or an
        /// empty array if none match. The match is case-sensitive on the name's ToString. For
        /// example, names [title, markers, streams, markers] with "markers" give [1, 3], and those
        /// positions are valid indexes into Items because the arrays are parallel.
        /// </summary>
        private static int[] GetIndexOfElementByName(OpenVideoSession openVideoSession, string name) {

            return openVideoSession.ItemsElementName
                .Select((str, idx) => new { str, idx })
                .Where(t => t.str.ToString().Equals(name))
                .Select(t => t.idx)
                .ToArray();
        }

        /// <summary>
        /// Scans linearly and stops at the first match, so a repeated element yields only its first
        /// value. When nothing matches it returns null, unless throwIfNotFound is set, in which
        /// case it throws a general Exception that names the element. A matched element whose value
        /// is null also returns null.
        /// </summary>
        private static object GetElementValueByName(OpenVideoSession openVideoSession, string name, bool throwIfNotFound = false) {
            object retValue = null;
            int foundIndex = -1;
            for (int i = 0; i < openVideoSession.ItemsElementName.Length; i++) {
                if (openVideoSession.ItemsElementName[i].ToString().Equals(name)) {
                    foundIndex = i;
                    break;
                }
            }
            if (foundIndex >= 0) {
                retValue = openVideoSession.Items[foundIndex];
            } else if (throwIfNotFound) {
                throw new Exception("No element with name " + name + " found");
            }
            return retValue;
        }

        /// <summary>
        /// Maps both an absent element and a null value to string.Empty, so callers test with
        /// IsNullOrEmpty rather than for null.
        /// </summary>
        private static string GetElementStringValueByName(OpenVideoSession openVideoSession, string name, bool throwIfNotFound = false) {
            object elementObject = GetElementValueByName(openVideoSession, name, throwIfNotFound);
            if (elementObject != null) {
                return elementObject.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Convert the IMS streamType to UCS SessionVideoType.
        /// What we interpret as "Primary" is any video stream with a providesAudio=true tag
        /// </summary>
        /// <param name="streamDType"></param>
        /// <returns></returns>
        private static SessionVideoType GetUCSVideoType(StreamDType streamDType) {
            // The providesAudio flag is the only input; a stream without it becomes Secondary
            // whatever else it carries.
            if (streamDType.providesAudio) return SessionVideoType.Primary;
            return SessionVideoType.Secondary;
        }

        /// <summary>
        /// Convert the typesafe model to the UCS SessionVideos classes
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static SessionVideo[] ConvertToUCSSessionVideos(OpenVideoSession openVideoSession) {

            // The as-cast gives null when there is no streams element, and the null-conditional
            // chain then makes numberOfStreams zero, so an empty array is returned.
            var streamsDType = GetElementValueByName(openVideoSession, "streams") as StreamsDType;
            // Only the first "Primary" video also receives the chapter markers that belong to no video
            int numberOfStreams = streamsDType?.stream?.Length ?? 0;
            // The URL of every stream is gathered up front, so chapter filtering can tell a marker
            // pointing at some video from one pointing at none.
            List<string> allVideoUrls = new List<string>();
            for (int i = 0; i < numberOfStreams; ++i) {
                StreamDType streamDType = streamsDType.stream[i];
                allVideoUrls.Add(streamDType.file.url);
            }

            // Stays true until the first Primary stream has been handled; later Primary streams
            // then receive only the markers whose URL matches their own.
            var hasAssignedPrimary = true;

            // Chapter markers from every markers element are pooled before the stream loop,
            // because each stream filters this same pool by URL.
            List<FileMarkerDType> allChapterMarkers = new List<FileMarkerDType>();
            int[] indexes = GetIndexOfElementByName(openVideoSession, "markers");
            foreach (int markersIdx in indexes) {
                MarkersDType markersDType = openVideoSession.Items[markersIdx] as MarkersDType;
                if (markersDType != null) {
                    if (markersDType.chapterMarker?.Length > 0) {
                        allChapterMarkers.AddRange(markersDType.chapterMarker);
                    }
                }
            }

            var retValues = new SessionVideo[numberOfStreams];

            for (int i = 0; i < numberOfStreams; ++i) {
                StreamDType streamDType = streamsDType.stream[i];
                // Streams map by index to SessionVideo entries, so the output keeps the source
                // stream order.
                retValues[i] = new SessionVideo(streamDType.file.url, streamDType.startTime);
                retValues[i].Type = GetUCSVideoType(streamDType);
                if (streamDType.cut?.Length > 0) {
                    retValues[i].Cuts = new SessionVideoCut[streamDType.cut.Length];
                    for (int j = 0; j < streamDType.cut.Length; j++) {
                        retValues[i].Cuts[j] = new SessionVideoCut {
                            Start = streamDType.cut[j].startTime,
                            Duration = streamDType.cut[j].duration
                        };
                    }
                }
                // Renditions are copied in source order; j is kept by hand because foreach gives
                // no index.
                if (streamDType.rendition?.Length > 0) {
                    int j = 0;
                    retValues[i].Renditions = new SessionVideoRendition[streamDType.rendition.Length];
                    foreach (var rendition in streamDType.rendition) {
                        retValues[i].Renditions[j] = new SessionVideoRendition {
                            File = new UCSFile {
                                Value = rendition.file.url
                            },
                            Bitrate = rendition.bitrate
                        };
                        ++j;
                    }
                }

                // Example: streams S (no audio), P1 and P2 (both with audio) give isPrimary false
                // for S, true for P1 (which then clears the flag), and false for P2.
                bool isPrimary = retValues[i].Type == SessionVideoType.Primary && hasAssignedPrimary;
                SetChapterMarkersForVideo(allChapterMarkers, retValues[i], streamDType.file.url, allVideoUrls, isPrimary);
                

                if (retValues[i].Type == SessionVideoType.Primary) {
                    hasAssignedPrimary = false;
                }

                // Captions map one to one, and lang is copied unchanged into LCID.
                if (streamDType.captions?.Length > 0) {
                    retValues[i].Transcripts = new SessionVideoTranscript[streamDType.captions.Length];
                    for (int j = 0; j < streamDType.captions.Length; j++) {
                        retValues[i].Transcripts[j] = new SessionVideoTranscript {
                            File = new UCSFile {
                                Value = streamDType.captions[j].file.url
                            },
                            Source = streamDType.captions[j].source,
                            LCID = streamDType.captions[j].lang,
                            Visible = streamDType.captions[j].visible
                        };
                    }
                }
            }
            return retValues;
        }

        /// <summary>
        /// A marker is kept if its file URL equals this video's URL or, when includeNonVideoMarkers
        /// is set, if its URL matches no stream at all. The markers are sorted by startTime parsed
        /// as an xs:duration, so "PT1M30S" sorts after "PT45S". An unparseable start time throws
        /// FormatException once the query runs, and the original time string is what gets stored.
        /// </summary>
        private static void SetChapterMarkersForVideo(List<FileMarkerDType> chapterMarkers, SessionVideo ucsSessionVideo, string url, List<string> allVideoUrls, bool includeNonVideoMarkers) {
            if ((chapterMarkers?.Count ?? 0) > 0) {
                var orderedChapterMarkers = chapterMarkers
                    .Where(marker => marker.file.url.Equals(url) || (includeNonVideoMarkers && !allVideoUrls.Contains(marker.file.url)))
                    .OrderBy(marker => XmlConvert.ToTimeSpan(marker.startTime));
                // orderedChapterMarkers is a lazy query, so each Count() and the foreach rerun the
                // filter and sort. TableOfContents is left unassigned when no marker matches.
                if (orderedChapterMarkers.Count() > 0) {
                    ucsSessionVideo.TableOfContents = new SessionVideoEntry[orderedChapterMarkers.Count()];
                    int j = 0;
                    foreach (var marker in orderedChapterMarkers) {
                        ucsSessionVideo.TableOfContents[j] = new SessionVideoEntry {
                            Title = marker.title,
                            Description = marker.description,
                            Time = marker.startTime
                        };
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Convert the typesafe model to the UCS SessionPresentation classes
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static SessionPresentation[] ConvertToUCSSessionPresentations(OpenVideoSession openVideoSession) {

            // Stays null, not empty, when there is no markers element or none of them holds slide
            // markers.
            SessionPresentation[] retValues = null;
            int[] indexes = GetIndexOfElementByName(openVideoSession, "markers");
            if (indexes.Length > 0) {
                // Keys are deck file URLs. If two markers elements name the same deck, the later
                // one adds to that deck's list.
                Dictionary<string, List<DeckMarkerDType>> deckMarkerMap = new Dictionary<string, List<DeckMarkerDType>>();

                foreach (int markersIdx in indexes) {
                    MarkersDType markersDType = openVideoSession.Items[markersIdx] as MarkersDType;
                    // Only slide markers become presentations; image markers and the other marker
                    // kinds are not read here.
                    if (markersDType.slideMarker?.Length > 0) {
                        // The GroupBy keys yield each distinct deck URL once, in order of first
                        // appearance.
                        var presentationUrls = markersDType
                                .slideMarker
                                .GroupBy(marker => marker.deckFile.url)
                                .Select(marker => marker.Key);
                        foreach (string deckFileUrl in presentationUrls) {
                            if (!deckMarkerMap.ContainsKey(deckFileUrl)) {
                                deckMarkerMap[deckFileUrl] = new List<DeckMarkerDType>();
                            }

                            // OrderBy is stable, so markers with equal deckFileIndex keep their
                            // document order. Sorting happens within one markers element, and
                            // AddRange appends the result after markers taken from earlier
                            // elements.
                            var markersInDeck = markersDType
                                .slideMarker
                                .Where(marker => marker.deckFile.url.Equals(deckFileUrl))
                                .OrderBy(marker => marker.deckFileIndex)
                                ;
                            deckMarkerMap[deckFileUrl].AddRange(markersInDeck);
                        }
                    }
                }

                if (deckMarkerMap.Count > 0) {
                    retValues = new SessionPresentation[deckMarkerMap.Count];
                    int i = 0;
                    foreach (string presentationUrl in deckMarkerMap.Keys) {
                        // Every presentation gets a start of PT0S, an xs:duration of zero; each
                        // slide's Time is copied as given in its marker.
                        retValues[i] = new SessionPresentation {
                            Start = "PT0S",
                            File = new UCSFile {
                                Value = presentationUrl
                            }
                        };
                        retValues[i].SlideChanges = new SessionPresentationSlideChange[deckMarkerMap[presentationUrl].Count];
                        int j = 0;
                        foreach (var marker in deckMarkerMap[presentationUrl]) {
                            // SlideNumber carries the deckFileIndex string, and Url is the
                            // marker's own file rather than the deck file that keys the
                            // presentation.
                            retValues[i].SlideChanges[j] = new SessionPresentationSlideChange {
                                Description = marker.description,
                                SlideNumber = marker.deckFileIndex,
                                Time = marker.startTime,
                                Title = marker.title,
                                Url = marker.file.url
                            };
                            ++j;
                        }
                        ++i;
                    }
                }
            }
            return retValues;
        }

        /// <summary>
        /// Convert the typesafe model to the UCS SessionCut classes
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static SessionCut[] ConvertToUCSCuts(OpenVideoSession openVideoSession) {
            SessionCut[] retValues = null;
            var cutsDType = GetElementValueByName(openVideoSession, "cuts") as CutsDType;
            // Returns null rather than an empty array when there is no cuts element or it has no
            // cut entries.
            if (cutsDType?.cut?.Length > 0) {
                retValues = new SessionCut[cutsDType.cut.Length];
                for (int i = 0; i < cutsDType.cut.Length; i++) {
                    retValues[i] = new SessionCut {
                        Start = cutsDType.cut[i].startTime,
                        Duration = cutsDType.cut[i].duration
                    };
                }
                return retValues;
            }
            return null;
        }

        /// <summary>
        /// Convert the typesafe model to the UCS SessionTags class
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static string[] ConvertToUCSTags(OpenVideoSession openVideoSession) {
            // Unlike cuts, absent tags give an empty array, not null.
            List<string> retValues = new List<string>();
            var tagsDType = GetElementValueByName(openVideoSession, "tags") as TagsDType;
            if (tagsDType?.tag?.Length > 0) {
                foreach (TagDType tagDType in tagsDType.tag) {
                    retValues.Add(tagDType.value);
                }
            }
            return retValues.ToArray();
        }

        /// <summary>
        /// Convert the typesafe model for the thumbnail time
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static string ConvertToUCSThumbnailTime(OpenVideoSession openVideoSession) {
            var retValue = string.Empty;
            // Only startTime is read; a missing thumbnailTime element leaves the empty string.
            var thumbnailTimeDType = GetElementValueByName(openVideoSession, "thumbnailTime") as ThumbnailTimeDType;
            if (thumbnailTimeDType != null) {
                retValue = thumbnailTimeDType.startTime;
            }
            return retValue;
        }

        private static C.Contact ConvertToUCSCreator(OpenVideoSession openVideoSession) {
            C.Contact retValue = null;
            // Only the first contributors element and its first contributor are used; the result
            // is null when there is no contributors element.
            int[] indexes = GetIndexOfElementByName(openVideoSession, "contributors");
            if (indexes.Length > 0) {
                ContributorsDType contributorsDType = openVideoSession.Items[indexes[0]] as ContributorsDType;
                // First() throws InvalidOperationException if the contributor array is empty.
                ContributorDType contributor = contributorsDType.contributor.First();
                // Email comes from the first contactInformation entry, or is the empty string when
                // there is none.
                retValue = new C.Contact {
                    FirstName = contributor.name.givenName,
                    LastName = contributor.name.familyName,
                    Email = contributor.contactInformation?.Length > 0 ? contributor.contactInformation[0].email : string.Empty
                };
            }
            return retValue;
        }

        /// <summary>
        /// Convert the typesafe model to the UCS SessionAttachments classes
        /// </summary>
        /// <param name="openVideoSession"></param>
        private static SessionAttachment[] ConvertToUCSAttachments(OpenVideoSession openVideoSession) {
            List<SessionAttachment> retValues = new List<SessionAttachment>();
            // Each element named attachments is treated as one AttachmentDType, so it produces one
            // SessionAttachment in document order; the result is an empty array when there is
            // none.
            int[] indexes = GetIndexOfElementByName(openVideoSession, "attachments");
            if (indexes.Length > 0) {
                foreach (int attachmentsIdx in indexes) {
                    AttachmentDType attachmentObj = openVideoSession.Items[attachmentsIdx] as AttachmentDType;
                    retValues.Add(new SessionAttachment() { File = new UCSFile() { Value = attachmentObj.url, Checksum = attachmentObj.checksum }, MimeType = attachmentObj.mimeType });
                }
            }
            return retValues.ToArray();
        }

        /// <summary>
        /// Convert the typesafe model to UCSSession class
        /// </summary>
        /// <returns>UCSSession</returns>
        public static C.UCSSession ConvertOpenVideoSessionToUCSSession(this OpenVideoSession openVideoSession) {
            C.UCSSession session = new UCSSession();

            // Title is read first with throwIfNotFound set, so a session without a title throws
            // before any other section is converted.
            session.Title = GetElementStringValueByName(openVideoSession, "title", true);
            session.Description = GetElementStringValueByName(openVideoSession, "description", false);
            string dateString = GetElementStringValueByName(openVideoSession, "dateCreated");
            if (!string.IsNullOrEmpty(dateString)) {
                // DateTime.Parse uses the current culture; Date keeps its default value when
                // dateCreated is absent or empty.
                session.Date = DateTime.Parse(dateString);
            }
            session.Videos = ConvertToUCSSessionVideos(openVideoSession);
            session.Presentations = ConvertToUCSSessionPresentations(openVideoSession);
            session.Cuts = ConvertToUCSCuts(openVideoSession);
            session.Tags = ConvertToUCSTags(openVideoSession);
            session.ThumbnailTime = ConvertToUCSThumbnailTime(openVideoSession);
            session.Creator = ConvertToUCSCreator(openVideoSession);
            session.Attachments = ConvertToUCSAttachments(openVideoSession);
            return session;
        }
    }
}
