/*
 * Runs the double-up round as four controller states: deal, select, open and result.
 * FsmDupDealCard resets the round, shuffles, deals a hand face down, reveals only card 0 and
 * switches to DupSelectCard. FsmDupSelectCard records the player's pick among the other cards in
 * GameMainData and moves to DupSelectedOpen. DupSelectedOpen compares the pick with card 0 through
 * DupChecker and stores the outcome. FsmDupResult then doubles or clears DupBetCoin and picks the
 * next mode from that outcome and the coin total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameMain;


namespace GameMain {
	// ダブルアップ配布
    public class FsmDupDealCard : GameMainController.GameMainFSMBase {
        int count_;

		/// <summary>
		/// Starts in trInit, whose Enter branch does all of the dealing.
		/// </summary>
		public FsmDupDealCard(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trInit));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmDupDealCard(controller);
		}

        FSMBase.Signal trInit(FSMBase.Signal signal) {
			switch(signal) {
            case FSMBase.Signal.Enter:
                // The hand is fixed here before any animation, so the coroutine only reveals cards
                // already drawn.
                var ccontrol = Singleton<CardControl>.Instance;
                ccontrol.ResetRound();
                ccontrol.Shuffle();
                for(int i=0;i<CardControl.HandNum_g;++i) {
                    ccontrol.AddHandCard(ccontrol.Draw());
                }
                View.Deck.SetHoldRootActive(false);
                View.Deck.SetGoGoRootActive(true);
                View.Deck.SetDealerActive(true);
                // Card 0 is the card DupSelectedOpen compares against, so its button is not made
                // clickable.
                View.Deck.SetCardButtonInteractable(0, false);
                View.UI.SetResultActive(false);
                View.Deck.SetCardRootActive(true);

                // The switch to DupSelectCard waits until the whole deal animation has finished.
                Controller.StartCoroutine(this._DealCard(() => {

                    Controller.changeMode(GameMainController.Mode.DupSelectCard);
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
        /// Lays every slot out face down as Red at 0.2 second steps and pauses 0.5 seconds. It then
        /// turns over only card 0 before calling back.
        /// </summary>
        IEnumerator _DealCard(Callback callback) {
            var se = DaemonLocator<SoundSe>.Instance;
            for(uint i=0;i<CardControl.HandNum_g;++i) {
                se.Play(SoundSe.Id.card_deal1);
                View.Deck.SetCardKind(i, CardTableAccessor.ID.Red);
                View.Deck.SetCardActive(i, true);
                yield return new WaitForSeconds(0.2f);
            }
            yield return new WaitForSeconds(0.5f);
            
            var ccontrol = Singleton<CardControl>.Instance;
            View.Deck.SetCardKind(0, ccontrol.HandCard(0).Id);
            callback.Invoke();
        }
	}

	// ダブルアップ結果
    public class FsmDupResult : GameMainController.GameMainFSMBase {
        int count_;

		public FsmDupResult(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trDupResult));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmDupResult(controller);
		}

        /// <summary>
        /// The payout is applied on Enter: a win doubles DupBetCoin, so 40 becomes 80, and a loss
        /// sets it to 0. Any other result leaves it unchanged.
        /// </summary>
        FSMBase.Signal trDupResult(FSMBase.Signal signal) {
            var gdata = Singleton<GameMainData>.Instance;
			switch(signal) {
            case FSMBase.Signal.Enter:
                switch(gdata.DupResult) {
                    case DupChecker.E_RESULT.WIN:
                        gdata.DupBetCoin = gdata.DupBetCoin * 2;
                        break;
                    case DupChecker.E_RESULT.LOSE:
                        gdata.DupBetCoin = 0;
                        break;
                }
                // The callback is empty because _DupResult changes the mode itself.
                Controller.StartCoroutine(this._DupResult(() => {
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
        /// After half a second it picks the next mode. A win returns to DupChallenge. A loss ends
        /// the play and goes to Init while TotalCoin is above 0, or to GameOver otherwise. Any
        /// other result deals again.
        /// </summary>
        IEnumerator _DupResult(Callback callback) {
            GameMainData gdata = Singleton<GameMainData>.Instance;
            yield return new WaitForSeconds(0.5f);
            GameMainController.Mode mode;
            switch(gdata.DupResult) {
            case DupChecker.E_RESULT.WIN:
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_WIN);
                mode = GameMainController.Mode.DupChallenge;
                break;
            case DupChecker.E_RESULT.LOSE:
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_LOSE);
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_PLAY_END);
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.PLAY_END);
                // Only the continuing loss path hides the result, gogo and card roots; the
                // GameOver path leaves them shown.
                if(gdata.TotalCoin > 0) {
                    View.UI.SetResultActive(false);
                    View.Deck.SetGoGoRootActive(false);
                    View.Deck.SetCardRootActive(false);
                    mode = GameMainController.Mode.Init;
                } else {
                    mode = GameMainController.Mode.GameOver;
                }
                break;
            // Any result other than WIN or LOSE, which DupSelectedOpen shows as a tie, redeals
            // with the bet unchanged.
            default:
                Notify.NotifyGameEvent(NotifyEvent.E_EVENT.DUP_EVEN);
                mode = GameMainController.Mode.DupDealCard;
                break;
            }
            Controller.changeMode(mode);
        }
	}

	// ダブルアップカード選択
    public class FsmDupSelectCard : GameMainController.GameMainFSMBase {

		public FsmDupSelectCard(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trDupSelectCard));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmDupSelectCard(controller);
		}

        /// <summary>
        /// Gogo markers are indexed from 0 while selectable slots start at 1, so slot i uses marker
        /// i-1.
        /// </summary>
        FSMBase.Signal trDupSelectCard(FSMBase.Signal signal) {
			switch(signal) {
            case FSMBase.Signal.Enter:
                for(uint i=1;i<CardControl.HandNum_g;++i) {
                    View.Deck.SetGoGoActive(i-1, true);
                    View.Deck.SetGoGoKind(i-1, GoGoImage.E_GOGO.GOGO_SELECT);
                }
                break;
            case FSMBase.Signal.Execute:
                break;
            case FSMBase.Signal.Exit:
                break;
            }
			return signal;
		}

        /// <summary>
        /// Stores the pick as one flag per slot from 1 up, true only where the slot equals no. It
        /// keeps only that slot's marker visible, then moves straight on to DupSelectedOpen.
        /// </summary>
        public override void OnCard(int no) {
            var gdata = Singleton<GameMainData>.Instance;
            for(uint i=1;i<CardControl.HandNum_g;++i) {
                gdata.SetSelectCard(i, no == i);
            }
            for(uint i=1;i<CardControl.HandNum_g;++i) {
                View.Deck.SetGoGoActive(i-1, no == i);
            }

            DaemonLocator<SoundSe>.Instance.Play(SoundSe.Id.card_on);
            Controller.changeMode(GameMainController.Mode.DupSelectedOpen);
        }

        public override void OnEnterCard(int no) {
            if(no > 0) {
            }
        }
        public override void OnExitCard(int no) {
            if(no > 0) {
            }
        }
	}

	// ダブルアップ選択オープン
    public class FsmDupSelectedOpen : GameMainController.GameMainFSMBase {
        int count_;
        DupChecker.E_RESULT result_;

		public FsmDupSelectedOpen(GameMainController controller) : base(controller) {
			Transition(new FSMBase.State(this.trSelectedOpen));
		}
        public static GameMainController.GameMainFSMBase create(GameMainController controller) {
			return new FsmDupSelectedOpen(controller);
		}

        /// <summary>
        /// The coroutine evaluates the hand. Its callback stores result_ in GameMainData before
        /// switching, which is where FsmDupResult reads the outcome.
        /// </summary>
        FSMBase.Signal trSelectedOpen(FSMBase.Signal signal) {
			GameMainData gdata = Singleton<GameMainData>.Instance;
			switch(signal) {
            case FSMBase.Signal.Enter:
                Controller.StartCoroutine(this._SelectedOpen(() => {
                    gdata.DupResult = result_;
                    Controller.changeMode(GameMainController.Mode.DupResult);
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
        /// The checker receives card 0 first, then each selected card, and each selected card is
        /// turned face up as it is added.
        /// </summary>
        IEnumerator _SelectedOpen(Callback callback) {
            yield return new WaitForSeconds(0.3f);

			GameMainData gdata = Singleton<GameMainData>.Instance;
            var dup_checker = new DupChecker();
            var cctrl = Singleton<CardControl>.Instance;
            dup_checker.AddCard(cctrl.HandCard(0));
            // select_no ends as the last selected slot and picks marker select_no-1.
            uint select_no = 0;
            for(uint i=1;i<CardControl.HandNum_g;++i) {
                if(gdata.GetSelectCard(i)) {
                    var card = cctrl.HandCard(i);
                    View.Deck.SetCardKind(i, card.Id);
                    dup_checker.AddCard(card);
                    select_no = i;
                }
            }

            result_ = dup_checker.CheckDoubleUp();

            GoGoImage.E_GOGO gogo;
            SoundSe.Id sound;
            GMViewUI.E_RESULT ui_result;
            // Maps the outcome to a marker, a sound and a banner; anything other than LOSE or WIN
            // is shown as a tie.
            switch(result_) {
                case DupChecker.E_RESULT.LOSE:
                    gogo = GoGoImage.E_GOGO.GOGO_WRONG;
                    sound = SoundSe.Id.incorrect2;
                    ui_result = GMViewUI.E_RESULT.LOSE;
                    break;
                case DupChecker.E_RESULT.WIN:
                    gogo = GoGoImage.E_GOGO.GOGO_RIGHT;
                    sound = SoundSe.Id.win3;
                    ui_result = GMViewUI.E_RESULT.WIN;
                    break;
                default:
                    gogo = GoGoImage.E_GOGO.GOGO_SELECT;
                    sound = SoundSe.Id.tie;
                    ui_result = GMViewUI.E_RESULT.TIE;
                    break;
            }
            View.Deck.SetGoGoKind(select_no-1, gogo);
            View.UI.SetResult(ui_result);
            DaemonLocator<SoundSe>.Instance.Play(sound);

            // After one second the unpicked cards are revealed one by one at 0.03 second steps.
            // Another second passes before the callback.
            yield return new WaitForSeconds(1.0f);
            for(uint i=1;i<CardControl.HandNum_g;++i) {
                if(gdata.GetSelectCard(i) == false) {
                    var card = cctrl.HandCard(i);
                    View.Deck.SetCardKind(i, card.Id);
                    yield return new WaitForSeconds(0.03f);
                }
            }
            yield return new WaitForSeconds(1.0f);
            callback.Invoke();
        }
	}

}
