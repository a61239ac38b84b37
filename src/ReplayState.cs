/*
 * Records one input snapshot per frame with the random seed, plays them back in order, and saves
 * or loads them as a binary file. Add fills the list, Next hands frames out until Finished, and
 * Restart rewinds the index and rebuilds random from randomSeed so seeded draws repeat during
 * playback. Because ReplayState is a struct, copies share the frame list but each keeps its own
 * count and index.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;


namespace Sellaren
{
    public struct InputFrame
    {
        /// <summary>
        /// Clears the frame number, delta time and input statuses; isFixedFrame keeps its value.
        /// </summary>
        public void Reset()
        {
            frameCount = 0;
            deltaTime = 0;
            inputState.ResetStatusesRaw();
        }

        public int frameCount;
        public float deltaTime;
        public bool isFixedFrame;
        public InputManager.InputState inputState;
    }

    public struct ReplayState
    {
        private const int FILE_VERSION = 1;
        private const string HEADER = "CXRP";


        public ReplayState(int seed)
        {
            randomSeed = seed;
            random = new Random(seed);
            // Room for 360,000 frames is reserved up front, so Add does not regrow the list below
            // that size.
            m_inputFrames = new List<InputFrame>(60 * 60 * 100);
            m_currentFrameIdx = 0;
            count = 0;
        }

        public void Add(InputFrame frame)
        {
            m_inputFrames.Add(frame);
            count++;

        }

        public InputFrame Get(int idx)
        {
            return m_inputFrames[idx];
        }

        public InputFrame Next()
        {
            // Returns the frame at the index, then advances it; once Finished is true the list
            // indexer throws ArgumentOutOfRangeException.
            return m_inputFrames[m_currentFrameIdx++];
        }

        public bool IsNextFrameFixed()
        {
            // Peeks one past the current index: with count 5, index 3 checks frame 4 and index 4
            // returns false.
            if (m_currentFrameIdx + 1 < count)
            {
                return m_inputFrames[m_currentFrameIdx + 1].isFixedFrame;
            }
            else
            {
                return false;
            }
        }

        public bool Finished()
        {
            return m_currentFrameIdx >= count;
        }

        public void Reset()
        {
            count = 0;
            m_currentFrameIdx = 0;
            // Drops all frames but keeps randomSeed and random as they are.
            m_inputFrames.Clear();
        }

        public void Restart()
        {
            Debug.Log("randomseed: " + randomSeed);

            // Frames are kept, so the same recording plays again from its start.
            m_currentFrameIdx = 0;

            // Recreate the random number sequence
            random = new Random(randomSeed);

            Debug.Log("frames: " + m_inputFrames.Count);
        }


        public void Save(string filename)
        {
            // Layout: length-prefixed header string, version, seed, frame count, then per frame an
            // int frame number, float delta, int button flags, six floats for right stick, left
            // stick and triggers, and a bool fixed flag.
            FileStream file = File.Create(filename);
            BinaryWriter writer = new BinaryWriter(file);

            //Write out the header
            writer.Write(HEADER);

            //Write out the version, so we can change our file format later
            writer.Write(FILE_VERSION);

            writer.Write(randomSeed);

            // This local hides the count field and takes the list's own size.
            int count = m_inputFrames.Count;

            // write out the count
            writer.Write(count);

            for (int i = 0; i < count; ++i)
            {
                writer.Write(m_inputFrames[i].frameCount);
                writer.Write(m_inputFrames[i].deltaTime);
                writer.Write((int)m_inputFrames[i].inputState.buttonStatusRaw);
                writer.Write(m_inputFrames[i].inputState.rightStick.x);
                writer.Write(m_inputFrames[i].inputState.rightStick.y);
                writer.Write(m_inputFrames[i].inputState.leftStick.x);
                writer.Write(m_inputFrames[i].inputState.leftStick.y);
                writer.Write(m_inputFrames[i].inputState.triggers.x);
                writer.Write(m_inputFrames[i].inputState.triggers.y);
                writer.Write(m_inputFrames[i].isFixedFrame);
            }

            file.Close();

        }

        public void Load(string filename)
        {
            FileStream file = File.OpenRead(filename);

            BinaryReader reader = new BinaryReader(file);

            // Fields must be read in exactly the order Save wrote them; a different header or
            // version leaves the replay untouched.
            string header = reader.ReadString();

            if (header == HEADER)
            {
                int version = reader.ReadInt32();

                if (version == FILE_VERSION)
                {
                    randomSeed = reader.ReadInt32();
                    // count is replaced by the file's value while frames are appended, so list and
                    // count match only when the list starts empty; random is not reseeded here,
                    // which Restart does.
                    count = reader.ReadInt32();

                    for (int i = 0; i < count; ++i)
                    {
                        InputFrame inputFrame = new InputFrame();
                        inputFrame.frameCount = reader.ReadInt32();
                        inputFrame.deltaTime = reader.ReadSingle();
                        inputFrame.inputState.buttonStatusRaw = (InputManager.ButtonFlags)reader.ReadInt32();
                        inputFrame.inputState.rightStick.x = reader.ReadSingle();
                        inputFrame.inputState.rightStick.y = reader.ReadSingle();
                        inputFrame.inputState.leftStick.x = reader.ReadSingle();
                        inputFrame.inputState.leftStick.y = reader.ReadSingle();
                        inputFrame.inputState.triggers.x = reader.ReadSingle();
                        inputFrame.inputState.triggers.y = reader.ReadSingle();
                        inputFrame.isFixedFrame = reader.ReadBoolean();
                        
                        m_inputFrames.Add(inputFrame);
                    }

                    Debug.Log("Loaded " + count + " frames");
                }
            }

            file.Close();
        }


        
        private List<InputFrame> m_inputFrames;   // List of all the input frames we stored
        public int randomSeed;    // Random seed we used for the game. We reseed this on tries
        private int m_currentFrameIdx; // Current frame we are at
        public int count;         // Total number of frames
        /// <summary>
        /// Only randomSeed goes into files; random is rebuilt from it.
        /// </summary>
        [System.NonSerialized]
        public Random random;     // Random class

    }


}
