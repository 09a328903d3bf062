/*
 * Runs four card-dealing particle emitters, one per seat. Init builds them from a prefab under
 * this object, aims each along its pile and plays only active seats with staggered delays. While
 * the game is in Play and the update flag is on, Update spins every particle each frame; Pause,
 * Unpause and CleanUp switch that flag and pause, resume or destroy the emitters.
 */
using System.Collections.Generic;
using HalliGalli.CoreScript;
using UnityEngine;

namespace HalliGalli.GameScript {
	public class DealCardsAnimation : MonoBehaviour {
		public CardsView cardsView;
		public GameObject CardDistributionPrefab;
		public List<GameObject> cardDistributionObjects;
		public float START_DELAY = 0.2f;

		/// <summary>
		/// Gates the per-frame spin; set by Init and Unpause, cleared by Pause and CleanUp.
		/// </summary>
		private bool shouldUpdate;

		// Update is called once per frame
		void Update () {
			if(GameModel.Instance.CurrentState != GameModel.State.Play){
				return;
			}

			if (shouldUpdate) {
				for (int i=0; i<4; i++) {
					// GetParticles fills at most these five slots and returns how many it filled,
					// and only that many are written back by SetParticles.
					ParticleSystem.Particle[] p_particles = new ParticleSystem.Particle[5];
					int particleCount = 0;

					particleCount = cardDistributionObjects[i].GetComponent<ParticleSystem>().GetParticles(p_particles);
					for (int ii=0; ii<p_particles.Length; ii++) {
						// Seats 0 and 2 turn one way and 1 and 3 the other, each at four times
						// pile 2's yaw in degrees per second.
						switch(i){
						case 0:
							p_particles[ii].rotation -= CardsView.playingPileRotations[2].eulerAngles.y*4 * Time.deltaTime;
							break;
						case 1:
							p_particles[ii].rotation += CardsView.playingPileRotations[2].eulerAngles.y*4 * Time.deltaTime;
							break;
						case 2:
							p_particles[ii].rotation -= CardsView.playingPileRotations[2].eulerAngles.y*4 * Time.deltaTime;
							break;
						case 3:
							p_particles[ii].rotation += CardsView.playingPileRotations[2].eulerAngles.y*4 * Time.deltaTime;
							break;
						}
					}
					cardDistributionObjects[i].GetComponent<ParticleSystem>().SetParticles(p_particles, particleCount);
				}
			}
		}

		public void Init(bool[] pPlayersActive){
			if(cardDistributionObjects != null){
				CleanUp();
			}
			cardDistributionObjects = new List<GameObject>();
			Transform t_particleDistributionTransform;
			int t_activePlayerCount = 0;

			for (int i=0; i<4; i++) {
				cardDistributionObjects.Add((GameObject)Instantiate(CardDistributionPrefab, transform.position, Quaternion.identity));
				cardDistributionObjects[i].GetComponent<ParticleSystem>().Stop();
				t_particleDistributionTransform = cardDistributionObjects[i].GetComponent<ParticleSystem>().transform;
				cardDistributionObjects[i].transform.parent = transform;
				cardDistributionObjects[i].name = "CDO P"+(i+1);
				// Keeps the pile's pitch and roll and turns its yaw a further 90 degrees.
				t_particleDistributionTransform.rotation = Quaternion.Euler(
					CardsView.playingPileRotations[i].eulerAngles.x,
					CardsView.playingPileRotations[i].eulerAngles.y -90 +180,
					CardsView.playingPileRotations[i].eulerAngles.z
				);

				// Active seats get delays in activation order: with the default 0.2, seats 0 and 2
				// active start at 0 and 0.2 seconds, while inactive emitters stay stopped.
				if(pPlayersActive[i]){
					cardDistributionObjects[i].GetComponent<ParticleSystem>().startDelay = t_activePlayerCount*START_DELAY;
					cardDistributionObjects[i].GetComponent<ParticleSystem>().Play();
					t_activePlayerCount++;
				}
			}

			shouldUpdate = true;
		}

		public void Reset(){
			CleanUp();
		}

		public void CleanUp(){
			shouldUpdate = false;
			// Emitters are stopped and detached before destruction; the list ends null, so Init
			// must run again before Pause or Unpause.
			for (int i = cardDistributionObjects.Count - 1; i >= 0; i--) {
				cardDistributionObjects [i].GetComponent<ParticleSystem>().Stop();
				cardDistributionObjects[i].transform.parent = null;
			}
			for (int i = cardDistributionObjects.Count -1; i >= 0; i--) {
				Destroy(cardDistributionObjects[i]);
			}
			cardDistributionObjects.Clear();
			cardDistributionObjects = null;
		}

		public void Pause(){
			shouldUpdate = false;
			foreach (GameObject l_CardDistributionStarObj in cardDistributionObjects) {
				l_CardDistributionStarObj.GetComponent<ParticleSystem>().Pause();
			}
		}

		public void Unpause(bool[] pPlayersActive){
			if(GameModel.Instance.CurrentState == GameModel.State.Play){
				shouldUpdate = true;
				for (int i=0; i < 4; i++) {
					if(pPlayersActive[i]){
						cardDistributionObjects[i].GetComponent<ParticleSystem>().Play();
					}
				}
			}
		}
	}
}
