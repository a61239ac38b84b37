/*
 * Switches point lights on or off by distance to the player and caps how many are lit, spreading
 * the distance checks over several frames. Registered lights are split into at most refreshTime /
 * fixedDeltaTime batches, and each Update checks one batch in round-robin order.
 * m_numPointLightsOn tracks how many registered lights have isOn set. Update first enforces the
 * cap by turning off the farthest lit lights. Init must run after the public settings are
 * assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren {
    public class PointLightsSwitcher {

        #region Attributes

        public int maxPointLightsOn = 4;
        /// <summary>
        /// Applied to each light when it registers; later changes do not reach lights already
        /// registered.
        /// </summary>
        public int pointLightsFadeTime = 2;
        public int refreshTime = 1;

        float m_activationRadius = 100;

        List<List<PointLight>> m_pointLightBatches;

        /// <summary>
        /// Computed with integer truncation in Init. It is 0 when refreshTime is shorter than one
        /// fixed step, and then every registration is dropped.
        /// </summary>
        int m_numAvailableBatches;
        float m_sqrActivationRadius;

        /// <summary>
        /// Can exceed the number of created batches; those Update calls only advance the index.
        /// </summary>
        int m_batchToUpdate;
        int m_numPointLightsOn = 0;
        Vector3 m_playerPosition;
        /// <summary>
        /// Static scratch list shared by all instances, cleared at the end of each batch update.
        /// </summary>
        static List<PointLight> s_pointLightsToTurnOn;

        #endregion

        #region Properties

        public float activationRadius {
            get {
                return m_activationRadius;
            }
            // Keeps the squared radius in sync so distances can be compared using sqrMagnitude
            // without square roots.
            set {
                m_activationRadius = value;
                m_sqrActivationRadius = value * value;
            }
        }

        #endregion

        #region Init

        public PointLightsSwitcher() {
            if (s_pointLightsToTurnOn == null) {
                s_pointLightsToTurnOn = new List<PointLight>();
            }

            // The field initializer bypasses the setter, so the default radius is squared here.
            m_sqrActivationRadius = m_activationRadius * m_activationRadius;
        }

        public void Init() {
            m_pointLightBatches = new List<List<PointLight>>();
            m_numAvailableBatches = (int) (refreshTime / Time.fixedDeltaTime);
            m_batchToUpdate = 0;
            m_numPointLightsOn = 0;
        }

        #endregion

        #region RegistrationMethods

        public void RegisterPointLight( PointLight pointLight ) {
            List<PointLight> lightBatch = FindFirstAvailableBatch();

            if( lightBatch == null ) {
                return;
            }

            // A light already on when registered is counted toward the cap.
            lightBatch.Add( pointLight );
            pointLight.fadeTime = pointLightsFadeTime;
            m_numPointLightsOn += pointLight.isOn ? 1 : 0;
        }


        /// <summary>
        /// Removes only the first match. The count is lowered only if the light is on at the time
        /// of removal.
        /// </summary>
        public void UnregisterPointLight( PointLight pointLight ) {
            for( int i = 0, length = m_pointLightBatches.Count; i < length; i++ ) {
                for( int j = 0, length2 = m_pointLightBatches[i].Count; j < length2; j++ ) {
                    if( m_pointLightBatches[i][j] == pointLight ) {
                        m_pointLightBatches[i].RemoveAt( j );
                        m_numPointLightsOn -= pointLight.isOn ? 1 : 0;
                        return;
                    }
                }
            }
        }

        #endregion

        #region PublicMethods

        public void RestartPointLightsUpdate() {
            m_batchToUpdate = 0;
        }

        public void Update( Vector3 playerPosition ) {
            m_playerPosition = playerPosition;
            // The cap is enforced before the batch check, so new turn-ons see a count at or below
            // the maximum.
            if( m_numPointLightsOn > maxPointLightsOn ) {
                TurnOffMoreDistantPointLights();
            }

            if( m_batchToUpdate < m_pointLightBatches.Count ) {
                UpdateCurrentBatch();
            }

            // Wraps at the available batch count, not the created count. For example, with 50
            // available and 3 created, indices 3 to 49 do nothing, so each batch is checked once
            // every 50 calls.
            m_batchToUpdate = m_batchToUpdate == m_numAvailableBatches - 1 ? 0 : m_batchToUpdate + 1;
        }

        #endregion

        #region Auxiliares

        /// <summary>
        /// Returns null when no batches are allowed. Otherwise it opens a new batch while the
        /// smallest batch is non-empty and the limit is not reached, so each new light gets its own
        /// batch until the limit is hit. After that, it returns the earliest smallest batch,
        /// because ties keep the first one found.
        /// </summary>
        List<PointLight> FindFirstAvailableBatch() {
            if( m_numAvailableBatches == 0 ) {
                return null;
            }

            if( m_pointLightBatches.Count == 0 ) {
                List<PointLight> newList = new List<PointLight>();
                m_pointLightBatches.Add( newList );

                return newList;
            }

            List<PointLight> lightsToReturn = m_pointLightBatches[0];
            int minLenght = lightsToReturn.Count;

            for( int i = 0, length = m_pointLightBatches.Count; i < length; i++ ) {
                if( m_pointLightBatches[i].Count < minLenght ) {
                    lightsToReturn = m_pointLightBatches[i];
                    minLenght = lightsToReturn.Count;
                }
            }

            if( lightsToReturn.Count > 0 && m_pointLightBatches.Count < m_numAvailableBatches ) {
                List<PointLight> newList = new List<PointLight>();
                m_pointLightBatches.Add( newList );

                return newList;
            }

            return lightsToReturn;
        }

        /// <summary>
        /// Example: with 6 lights on and a cap of 4, the list is sorted farthest first and the
        /// first two are turned off without fading. Math.Min keeps the loop within the lights
        /// actually lit.
        /// </summary>
        void TurnOffMoreDistantPointLights() {
            List<PointLight> m_pointLightsOn = new List<PointLight>();
            for( int i = 0, length = m_pointLightBatches.Count; i < length; i++ ) {
                for( int j = 0, length2 = m_pointLightBatches[i].Count; j < length2; j++ ) {
                    if( m_pointLightBatches[i][j].isOn ) {
                        m_pointLightsOn.Add( m_pointLightBatches[i][j] );
                    }
                }
            }

            // Returns -1 when a is farther, giving a descending distance order.
            m_pointLightsOn.Sort(
                delegate(PointLight a, PointLight b) {
                    float distanceA = ( a.transform.position - m_playerPosition ).sqrMagnitude;
                    float distanceB = ( b.transform.position - m_playerPosition ).sqrMagnitude;

                    if( distanceA > distanceB ) {
                        return -1;
                    } else if( distanceA < distanceB ) {
                        return 1;
                    } else
                        return 0;
                }
            );

            int difference = m_numPointLightsOn - maxPointLightsOn;
            difference = Math.Min( difference, m_pointLightsOn.Count );

            for( int i = 0; i < difference; i++ ) {
                m_pointLightsOn[i].TurnOffImmediately();
                m_numPointLightsOn--;
            }
            return;
        }

        void UpdateCurrentBatch() {
            for( int i = 0, length = m_pointLightBatches[m_batchToUpdate].Count; i < length; i++ ) {
                PointLight pointLight = m_pointLightBatches[m_batchToUpdate][i];

                // The boundary is inclusive: a light exactly at the radius counts as in range.
                bool shouldBeOn = ( pointLight.transform.position - m_playerPosition ).sqrMagnitude <= m_sqrActivationRadius;

                if( !shouldBeOn && pointLight.isOn ) {
                    // A fading light counts as off at once, which frees a slot for candidates in
                    // this same batch.
                    pointLight.TurnOffWithFading();
                    m_numPointLightsOn--;
                }

                if( shouldBeOn && !pointLight.isOn ) {
                    s_pointLightsToTurnOn.Add( pointLight );
                }
            }

            // Candidates are turned on in batch order only while under the cap. Those skipped are
            // reconsidered the next time their batch comes up.
            for( int i = 0, length = s_pointLightsToTurnOn.Count; i < length && m_numPointLightsOn < maxPointLightsOn; i++ ) {
                s_pointLightsToTurnOn[i].TurnOnWithFading();
                m_numPointLightsOn++;
            }

            s_pointLightsToTurnOn.Clear();
        }

        #endregion
    }
}
