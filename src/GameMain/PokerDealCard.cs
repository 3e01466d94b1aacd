/*
 * Runs the poker part of a play as three controller states. FsmPokerDealCard shuffles, draws a
 * full hand into CardControl, shows it face down and then reveals every card before moving to
 * PokerSelectCard. There the player toggles holds and presses deal, which swaps each unheld card
 * for CardControl.UndefineCard and goes to PokerChangeCard. FsmPokerResult scores the final hand
 * with YakuChecker and sets DupBetCoin from its point value. It then leads into the double-up on a
 * scoring hand or ends the play otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameMain;

namespace GameMain {
	// カード配布
    public class FsmPokerDealCard : GameMainController.GameMainFSMBase {
        int count_;

		public FsmPokerDealCard(GameMainController controller) : base(controller) {
            // Sent from the constructor, ahead of the Transition into trDealCard.
            Notify.NotifyGameEvent(NotifyEvent.E_EVENT.POKER_PLAY_START);
			Transition(new FSMBase.State(this.trDealCard));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmPokerDealCard(controller);
		}

        FSMBase.Signal trDealCard(FSMBase.Signal signal) {
			switch(signal) {
            case FSMBase.Signal.Enter:
                var ccontrol = Singleton<CardControl>.Instance;
                // The whole hand is drawn before the animation starts; the coroutine only reveals
                // it.
                ccontrol.Shuffle();
                for(int i=0;i<CardControl.HandNum_g;++i) {
                    ccontrol.AddHandCard(ccontrol.Draw());
                }
                View.UI.SetResultActive(false);
                View.Deck.SetHoldRootActive(false);
                View.Deck.SetGoGoRootActive(false);
                View.Deck.SetCardRootActive(true);

                Controller.StartCoroutine(this._DealCard(() => {
                    Controller.changeMode(GameMainController.Mode.PokerSelectCard);
                }));
                break;
            case FSMBase.Signal.Execute:
                break;
            case FSMBase.Signal.Exit:
                break;
            }
			return signal;
		}

        /// <summary>
        /// Shows every slot face down as Blue at 0.2 second steps and waits 0.5 seconds. It then
        /// turns all cards face up at once and waits one frame before calling back.
        /// </summary>
        IEnumerator _DealCard(Callback callback) {
            var se = DaemonLocator<SoundSe>.Instance;
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                se.Play(SoundSe.Id.card_deal1);
                View.Deck.SetCardKind(i, CardTableAccessor.ID.Blue);
                View.Deck.SetCardActive(i, true);
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.5f);
            
            var ccontrol = Singleton<CardControl>.Instance;
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                View.Deck.SetCardKind(i, ccontrol.HandCard(i).Id);
            }
            yield return null;

            callback.Invoke();
        }
	}


	// ポーカー結果
    public class FsmPokerResult : GameMainController.GameMainFSMBase {
        YakuChecker.Yaku yaku_ = null;

		public FsmPokerResult(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trPokerResult));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
            return new FsmPokerResult(controller);
		}

        /// <summary>
        /// Scoring happens on Enter: every hand card goes into a fresh YakuChecker, and a non-null
        /// yaku Data means the hand scored.
        /// </summary>
        FSMBase.Signal trPokerResult(FSMBase.Signal signal) {
            var gdata = Singleton<GameMainData>.Instance;
			switch(signal) {
            case FSMBase.Signal.Enter:
                var yaku_checker = new YakuChecker();
                yaku_checker.Reset();
                var ccontrol = Singleton<CardControl>.Instance;
                for(uint i=0;i<CardControl.HandNum_g;++i) {
                    yaku_checker.AddCard(ccontrol.HandCard(i));
                }
                yaku_ = yaku_checker.CheckYaku();
                GMViewUI.E_RESULT result;
                // Without a scoring hand, DupBetCoin is left as it was.
                if(yaku_.Data != null) {
                    // The double-up stake is the bet times the hand's point value, so a bet of 10
                    // with Point 3 gives 30.
                    gdata.DupBetCoin = gdata.BetCoin*yaku_.Data.Point;
                    // The cursor index is the yaku Id minus one, so Id 1 selects index 0.
                    View.Rate.SetCursorYaku(yaku_.Data.Id-1);
                    DaemonLocator<SoundSe>.Instance.Play(SoundSe.Id.se_maoudamashii_jingle12);
                    Notify.NotifyPokerYaku((YakuTableAccessor.E_YAKU)yaku_.Data.Id);
                    result = GMViewUI.E_RESULT.WIN;
                } else {
                    result = GMViewUI.E_RESULT.LOSE;
                }
                View.UI.SetTitleActive(false);
                View.UI.SetResult(result);
                // The callback is empty because _PokerResult changes the mode itself.
                Controller.StartCoroutine(this._PokerResult(() => {
                }));
                break;
            case FSMBase.Signal.Execute:
                break;
            case FSMBase.Signal.Exit:
                break;
            }
			return signal;
		}

        /// <summary>
        /// A scoring hand waits 2 seconds and enters DupChallenge. Otherwise the play ends: it goes
        /// to Init after 0.3 seconds while TotalCoin is above 0, or to GameOver after 1 second.
        /// </summary>
        IEnumerator _PokerResult(Callback callback) {
            // POKER_PLAY_END is sent at once, before either wait.
            Notify.NotifyGameEvent(NotifyEvent.E_EVENT.POKER_PLAY_END);

            GameMainData gdata = Singleton<GameMainData>.Instance;
            if(yaku_.Data != null) {
                yield return new WaitForSeconds(2.0f);
                DaemonLocator<SoundSe>.Instance.Play(SoundSe.Id.se_maoudamashii_jingle05);
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_PLAY_START);
                Controller.changeMode(GameMainController.Mode.DupChallenge);
            } else {
                if(gdata.TotalCoin > 0) {
                    yield return new WaitForSeconds(0.3f);
                    Notify.NotifyGameEvent(NotifyEvent.E_EVENT.PLAY_END);
                    Controller.changeMode(GameMainController.Mode.Init);
                } else {
                    yield return new WaitForSeconds(1.0f);
                    Notify.NotifyGameEvent(NotifyEvent.E_EVENT.PLAY_END);
                    Controller.changeMode(GameMainController.Mode.GameOver);
                }
            }
            yield return null;

            callback.Invoke();
        }
	}


	// カード選択
    public class FsmPokerSelectCard : GameMainController.GameMainFSMBase {
        int count_;
        /// <summary>
        /// Holds one flag per hand slot and is cleared on every Enter.
        /// </summary>
        bool[] hold_card_ = new bool[CardControl.HandNum_g];

		public FsmPokerSelectCard(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trPokerSelectCard));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmPokerSelectCard(controller);
		}

        FSMBase.Signal trPokerSelectCard(FSMBase.Signal signal) {
			switch(signal) {
            case FSMBase.Signal.Enter:
                for(int i=0;i<CardControl.HandNum_g;++i) {
                    hold_card_[i] = false;
                }
                View.Deck.SetHoldRootActive(true);
                View.UI.SetDealButtonInteractable(true);
                count_ = 0;
                break;
            case FSMBase.Signal.Execute:
                ++count_;
                if(count_ > 1) {
                }
                break;
            case FSMBase.Signal.Exit:
                // The deal button is disabled on Exit, so it is only enabled while this state
                // runs.
                View.UI.SetDealButtonInteractable(false);
                break;
            }
			return signal;
		}

        /// <summary>
        /// Each click flips the hold flag of slot no and shows or hides its hold marker to match.
        /// </summary>
        public override void OnCard(int no) {
            bool hold = (hold_card_[no]) ? false : true;
            hold_card_[no] = hold;
            DaemonLocator<SoundSe>.Instance.Play(SoundSe.Id.card_on);
            View.Deck.SetHoldActive((uint)no, hold);
        }
        /// <summary>
        /// Every unheld slot gets CardControl.UndefineCard, which FsmPokerChangeCard later detects
        /// through its undefined Id.
        /// </summary>
        public override void OnDeal() {
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                if(!hold_card_[i]) {
                    Singleton<CardControl>.Instance.ChangeHandCard(i, CardControl.UndefineCard);
                }
            }

            DaemonLocator<SoundSe>.Instance.Play(SoundSe.Id.Press_START);
            Controller.changeMode(GameMainController.Mode.PokerChangeCard);
        }
	}
}
