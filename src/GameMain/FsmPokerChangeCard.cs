/*
 * Replaces discarded poker cards with an animation, then moves to PokerResult. A slot counts as
 * discarded when its hand card's Id equals the undefined code, which is how FsmPokerSelectCard
 * marks unheld cards. The coroutine turns those slots Blue, hides them and re-shows them one by
 * one with a deal sound. Only then does it draw the new cards and show their faces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameMain;

namespace GameMain {
	// カード交換
    public class FsmPokerChangeCard : GameMainController.GameMainFSMBase {
        int count_;
        /// <summary>
        /// Captured in the first pass, because the last pass replaces the hand cards and their Id
        /// then no longer marks them as discarded.
        /// </summary>
        bool[] discard_card_ = new bool[CardControl.HandNum_g];

		public FsmPokerChangeCard(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trChangeCard));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmPokerChangeCard(controller);
		}

        FSMBase.Signal trChangeCard(FSMBase.Signal signal) {
			switch(signal) {
            case FSMBase.Signal.Enter:
                Controller.StartCoroutine(_ChangeCard(() => {
                    Controller.changeMode(GameMainController.Mode.PokerResult);
                }));
                break;
            case FSMBase.Signal.Execute:
                break;
            case FSMBase.Signal.Exit:
                break;
            }

			return signal;
		}

        IEnumerator _ChangeCard(Callback callback) {
            var se = DaemonLocator<SoundSe>.Instance;
            var cctrl = Singleton<CardControl>.Instance;

            // 捨てカードを表示
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                Card c = cctrl.HandCard(i);
                bool discard = discard_card_[i] = (int)c.Id == TableAccessor.LineData.UnDefineCode;
                if(discard) {
                    View.Deck.SetCardKind(i, CardTableAccessor.ID.Blue);
                    yield return new WaitForSeconds(0.2f);
                }
            }
            yield return null;

            // カード非表示
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                if(discard_card_[i]) {
                    View.Deck.SetCardActive(i, false);
                }
            }
            // Half a second passes with the discarded slots hidden before they are dealt again.
            yield return new WaitForSeconds(0.5f);

            // カード配置
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                if(discard_card_[i]) {
                    se.Play(SoundSe.Id.card_deal1);
                    View.Deck.SetCardActive(i, true);
                    yield return new WaitForSeconds(0.2f);
                }
            }

            // カード表示
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                if(discard_card_[i]) {
                    // New cards are drawn only here, after the animation, and each face is set
                    // straight from the updated hand.
                    cctrl.ChangeHandCard(i, cctrl.Draw());
                    View.Deck.SetCardKind(i, cctrl.HandCard(i).Id);
                    View.Deck.SetCardActive(i, true);
                }
            }
            yield return null;
            callback.Invoke();
        }
	}
}
