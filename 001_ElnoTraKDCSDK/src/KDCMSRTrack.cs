/*
 * Holds a magnetic-stripe track selection as a byte array in which only the last byte is read or
 * changed, with one bit for each MSRTracks value shifted by its numeric value. SetTracks copies
 * the input, or makes a single zero byte on null or empty input, so the array always has at least
 * one byte and later edits don't touch the caller's array. Enable, Disable and isEnabled work on
 * that bit, and the other members loop over every MSRTracks value through them.
 */
using System;
using System.Collections.Generic;

namespace ElnoTra.KDC.SDK
{
    public class KDCMSRTrack : IKDCMSRTrack
    {
        byte[] _tracks = null;

        public KDCMSRTrack(byte[] tracks)
        {
            SetTracks(tracks);
        }

        public void EnableAll()
        {
            MSRTracks[] candidatingTracks = (MSRTracks[])Enum.GetValues(typeof(MSRTracks));

            foreach (MSRTracks candidatingTrack in candidatingTracks)
            {
                Enable(candidatingTrack);
            }

        }

        public void DisableAll()
        {
            MSRTracks[] candidatingTracks = (MSRTracks[])Enum.GetValues(typeof(MSRTracks));

            foreach (MSRTracks candidatingTrack in candidatingTracks)
            {
                Disable(candidatingTrack);
            }
        }

        public void Enable(MSRTracks track)
        {
            int arrayIndex = _tracks.Length;
            // Example: a track whose enum value is 2 gives mask 0x04, so a last byte of 0x01
            // becomes 0x05, and earlier bytes are left as they are.
            _tracks[arrayIndex - 1] |= (byte)(1 << (int)track);
        }

        public void Disable(MSRTracks track)
        {
            int arrayIndex = _tracks.Length;
            _tracks[arrayIndex - 1] &= (byte)~(1 << (int)track);
        }

        public bool isEnabled(MSRTracks track)
        {
            int arrayIndex = _tracks.Length;

            // Any nonzero masked result counts as enabled.
            return (_tracks[arrayIndex - 1] & (1 << (int)track)) > 0;
        }

        public bool IsTrack1Enabled()
        {
            return isEnabled(MSRTracks.TRACK_01);
        }

        public bool IsTrack2Enabled()
        {
            return isEnabled(MSRTracks.TRACK_02);
        }

        public bool IsTrack3Enabled()
        {
            return isEnabled(MSRTracks.TRACK_03);
        }

        /// <summary>
        /// Lists every MSRTracks value, whatever bits are set.
        /// </summary>
        public List<MSRTracks> GetAvailableTracks()
        {
            List<MSRTracks> availables = new List<MSRTracks>();
            MSRTracks[] allCandidatingTracks = (MSRTracks[])Enum.GetValues(typeof(MSRTracks));

            foreach (MSRTracks target in allCandidatingTracks)
            {
                availables.Add(target);
            }

            return availables;
        }

        public List<MSRTracks> GetSelectedTracks()
        {
            List<MSRTracks> selectedTracks = new List<MSRTracks>();
            MSRTracks[] allCandidatingTracks = (MSRTracks[])Enum.GetValues(typeof(MSRTracks));

            foreach (MSRTracks target in allCandidatingTracks)
            {
                if (isEnabled(target))
                    selectedTracks.Add(target);
            }

            return selectedTracks;
        }

        /// <summary>
        /// Returns the internal array itself, so changing the returned array changes this object.
        /// </summary>
        public byte[] GetTracks()
        {
            return _tracks;
        }

        public void SetTracks(byte[] tracks)
        {
            if (tracks == null || tracks.Length == 0)
            {
                _tracks = new byte[1];
                _tracks[0] = 0;
            }
            else
            {
                _tracks = new byte[tracks.Length];
                Buffer.BlockCopy(tracks, 0, _tracks, 0, tracks.Length);
            }
        }
    }
}
