/*
 * Runs a scripted, frame-stepped grade-up tutorial on top of a TutorialGradeUpRoot view. Open
 * shows the view and creates the execute iterator, and each Update call advances that iterator by
 * one MoveNext, closing the view when it runs out. The iterator walks a fixed script of character
 * slides, tap-driven talk pages and button waits, and between them it reconfigures panels, button
 * responsiveness, the line and the arrow. Two shared flags link the view's callbacks to the
 * script: the tap callback clears is_wait_tap to turn a talk page, and per-step button callbacks
 * clear is_wait_trigger to end a button wait.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// グレードアップチュートリアルのカスタムコントローラー
/// </summary>
public class TutorialGradeUpController
{
    /// <summary>
    /// View that every step of the script drives; the constructor hides it and Open activates it
    /// again.
    /// </summary>
    private TutorialGradeUpRoot tutorial_grade_up_root;
    /// <summary>
    /// The running tutorial script, null while closed. Update advances it and Close clears it, so
    /// the next Open starts a fresh run from the first step.
    /// </summary>
    private IEnumerator enumerator_execute;
    /// <summary>
    /// Set by talk for each page and cleared by the tap callback registered in the constructor;
    /// talk yields every frame while it stays true.
    /// </summary>
    private bool is_wait_tap;
    /// <summary>
    /// Set by wait_trigger and cleared by whichever button callback the script registered for the
    /// current step. execute runs its waits one after another, so one field serves every button
    /// wait.
    /// </summary>
    private bool is_wait_trigger; 

    /// <summary>
    /// Hides the view up front so nothing shows before Open, and hooks the tap collision so a tap
    /// ends the current talk page. The tap callback only clears the flag; talk decides what comes
    /// next.
    /// </summary>
    public TutorialGradeUpController(TutorialGradeUpRoot _tutorial_grade_up_root)
    {
        this.tutorial_grade_up_root = _tutorial_grade_up_root;
        this.tutorial_grade_up_root.gameObject.SetActive(false);
        this.tutorial_grade_up_root.SetCallbackTapCollision(() =>
        {
            this.is_wait_tap = false;
        });
    }

    /// <summary>
    /// True between Open and Close; both methods return early when it already has the state they
    /// would set.
    /// </summary>
    public bool IsOpen
    { get; private set; }

    /// <summary>
    /// Advances the script by exactly one MoveNext per call, so each yield return null inside
    /// execute costs one Update. The line's blink animation is updated on every call whenever the
    /// view reference exists, whether or not the script is running.
    /// </summary>
    public void Update()
    {
        if(this.enumerator_execute != null)
        {
            bool result = this.enumerator_execute.MoveNext();

            // Close runs in the same call that finishes the script, so the view is hidden right
            // after the last step completes.
            if(result == false)
                Close();
        }

        if(this.tutorial_grade_up_root != null)
               tutorial_grade_up_root.UpdateBlinkAlphaAnimationLine();
    }

    /// <summary>
    /// A repeated call while open does nothing, so the running script is not restarted. Calling
    /// execute only creates the iterator; none of its body runs until the first Update calls
    /// MoveNext, so Init has already run when the script's first setup step executes.
    /// </summary>
    public void Open()
    {
        if (IsOpen)
            return;

        this.tutorial_grade_up_root.gameObject.SetActive(true);
        this.tutorial_grade_up_root.Init();

        // Close always sets the iterator back to null, so every Open after a Close creates a new
        // run instead of resuming the old one.
        if (this.enumerator_execute == null)
        {
            this.enumerator_execute = execute();
        }

        IsOpen = true;
    }

    /// <summary>
    /// Called by Update when the script ends and callable from outside to stop it midway; dropping
    /// the iterator abandons any pending talk or button wait, and the next run's waits set their
    /// flags again before checking them.
    /// </summary>
    public void Close()
    {
        if (!IsOpen)
            return;

        this.tutorial_grade_up_root.gameObject.SetActive(false);
        this.enumerator_execute = null;

        IsOpen = false;
    }

    /// <summary>
    /// The tutorial script. Each sub-step is another iterator (a slide, a talk or a button wait)
    /// that execute pumps itself in a while MoveNext loop, yielding null once per sub-step frame,
    /// because Update only calls MoveNext on this outer iterator and never steps into nested ones.
    /// Between these loops the script switches panels on and off, sets which buttons respond, and
    /// moves the line and arrow.
    /// </summary>
    private IEnumerator execute()
    {
        // Holders reused for the sub-step iterators; each is assigned a fresh iterator before the
        // loop that pumps it.
        IEnumerator _enumerator_move = null;
        IEnumerator _enumerator_talk = null;
        IEnumerator _enumerator_wait_tap = null;
        IEnumerator _enumerator_wait_trigger = null;

        //------------初期表示中のボタン用------------
        this.tutorial_grade_up_root.SetActiveCategoryButtons(true);
        this.tutorial_grade_up_root.SetActiveItemList(true);
        this.tutorial_grade_up_root.SetActiveItemList1(true);
        this.tutorial_grade_up_root.SetActiveItemList2(true);
        this.tutorial_grade_up_root.SetActiveItemList3(true);
        this.tutorial_grade_up_root.SetActiveTalkCharacterImage(true);
        this.tutorial_grade_up_root.SetActiveExitButton(true);
        //-------------------------------------------

        this.tutorial_grade_up_root.SetTextButtonExit(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Exit));
        this.tutorial_grade_up_root.SetTextButtonCategory1(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.All));
        this.tutorial_grade_up_root.SetTextButtonCategory2(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.NonCategory));

        // Category2 starts out grey (115, 115, 115) and is switched to a white image with darker
        // text after the second filter pick.
        this.tutorial_grade_up_root.SetImageColorButtonCategory2(new Color32(115, 115, 115, 255));
        this.tutorial_grade_up_root.SetTextColorButtonCategory2(new Color32(115, 115, 115, 255));

        this.tutorial_grade_up_root.SetTextColorItem0(new Color32(255, 245, 210, 255));
        this.tutorial_grade_up_root.SetTextColorTarget0(new Color32(255, 245, 210, 255));



        // The tap collision is switched on for talk pages and off before each button wait, a
        // pattern repeated through the whole script.
        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        // Placing the image at the start x first matters because the first position
        // wait_move_character_x sets is start plus speed, so the frame before that would otherwise
        // keep whatever x the image had.
        this.tutorial_grade_up_root.SetPositionTalkCharacterImage(-1250);

        // Slides right by 10 per frame from -1250 to -550: 700 / 10 = 70 steps, the first 69 each
        // yield, and the 70th lands on -550 and finishes the slide.
        _enumerator_move = wait_move_character_x(-1250, -550, 10);

        while (_enumerator_move.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(true);
       
        // Text 1 is shown one page per tap; execute stays in this loop until every page has been
        // tapped through.
        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(1));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        // The character image is hidden once the opening talk ends, while the talk panel stays
        // active for the next text.
        this.tutorial_grade_up_root.SetActiveTalkCharacterImage(false);

        //--------------------------説明------------------------------ 

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(2));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(3));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        // Before a button wait the talk panel and tap collision are switched off; wait_trigger
        // ignores is_wait_tap, so only the registered button callback can end the coming step.
        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);

        this.tutorial_grade_up_root.SetActiveLine(true);
        this.tutorial_grade_up_root.SetActiveArrow(true);

        this.tutorial_grade_up_root.SetLineData(-744f, 340f, 310f, 90f);
        this.tutorial_grade_up_root.SetArrowPosition(-870f, 400f);

        // The callback is registered before the wait starts, and wait_trigger sets is_wait_trigger
        // to true in the same MoveNext that first pumps it, all within this execute step.
        this.tutorial_grade_up_root.SetCallbackCategory1(() =>
        {
            is_wait_trigger = false;
        });

        // Category1 is made to respond here, and Category2, Sort, the four items and Exit are
        // explicitly set not to respond for this step.
        this.tutorial_grade_up_root.SetResponseButtonCategory1();
        this.tutorial_grade_up_root.SetNonResponseButtonCategory2();
        this.tutorial_grade_up_root.SetNonResponseButtonSort();
        this.tutorial_grade_up_root.SetNonResponseButtonItem0();
        this.tutorial_grade_up_root.SetNonResponseButtonItem1();
        this.tutorial_grade_up_root.SetNonResponseButtonItem2();
        this.tutorial_grade_up_root.SetNonResponseButtonItem3();
        this.tutorial_grade_up_root.SetNonResponseButtonExit();

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        // Clearing the callback and making Category1 unresponsive after the wait keeps a later
        // press of it from clearing is_wait_trigger during a following wait.
        this.tutorial_grade_up_root.SetCallbackCategory1(null);

        this.tutorial_grade_up_root.SetNonResponseButtonCategory1();



        //-------------------------説明------------------------------ 

        this.tutorial_grade_up_root.SetActiveItemCategoryFilter(true);
 
        this.tutorial_grade_up_root.SetForceSelectFilter0();

        this.tutorial_grade_up_root.SetCallbackFilter1(() =>
        {
            is_wait_trigger = false;
        });

        // The same pattern inside the filter panel: Filter1 responds, while Filter2, Filter3 and
        // the filter Exit do not.
        this.tutorial_grade_up_root.SetResponseButtonFilter1();
        this.tutorial_grade_up_root.SetNonResponseButtonFilter2();
        this.tutorial_grade_up_root.SetNonResponseButtonFilter3();
        this.tutorial_grade_up_root.SetNonResponseButtonFilterExit();
    
        this.tutorial_grade_up_root.SetLineData(-296f, 32f, 290f, 90f);
        this.tutorial_grade_up_root.SetArrowPosition(-450f, 100f);
        
        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetCallbackFilter1(null);

        this.tutorial_grade_up_root.SetNonResponseButtonFilter1();



        //-------------------------説明-------------------------------

        this.tutorial_grade_up_root.SetActiveItemCategoryFilter(false);
        // After Filter1 is pressed the filter panel closes, Category1's label changes to the
        // Blades text, and lists 2 and 3 are hidden.
        this.tutorial_grade_up_root.SetTextButtonCategory1(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.Blades));
        this.tutorial_grade_up_root.SetActiveItemList2(false);
        this.tutorial_grade_up_root.SetActiveItemList3(false);
        this.tutorial_grade_up_root.SetActiveArrow(false);

        this.tutorial_grade_up_root.SetLineData(-500f, 62f, 800f, 240f);

        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(4));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);

        this.tutorial_grade_up_root.SetActiveTapCollision(false);
        this.tutorial_grade_up_root.SetActiveArrow(true);



        this.tutorial_grade_up_root.SetArrowPosition(-540f, 400f);

        this.tutorial_grade_up_root.SetLineData(-336f, 340f, 410f, 90f);

        this.tutorial_grade_up_root.SetCallbackCategory2(() =>
        {
            is_wait_trigger = false;
        });

        // Category2 was set unresponsive before the first wait and becomes responsive only now,
        // with its own callback ending this wait.
        this.tutorial_grade_up_root.SetResponseButtonCategory2();

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetCallbackCategory2(null);

        this.tutorial_grade_up_root.SetNonResponseButtonCategory2();
 

      // Second filter panel follows the same setup: FilterSecond2 responds and gets the callback,
      // FilterSecond0 is force-selected, and the other entries and its Exit are unresponsive.
      this.tutorial_grade_up_root.SetActiveItemCategoryFilterSecond(true);

      this.tutorial_grade_up_root.SetLineData(206f, 32f, 410f, 90f);
      this.tutorial_grade_up_root.SetArrowPosition(32f, 100f);

      this.tutorial_grade_up_root.SetResponseButtonFilterSecond2();
      this.tutorial_grade_up_root.SetCallbackFilterSecond2(() =>
      {
          is_wait_trigger = false;
      });

      this.tutorial_grade_up_root.SetForceSelectFilterSecond0();

      this.tutorial_grade_up_root.SetNonResponseButtonFilterSecond1();
      this.tutorial_grade_up_root.SetNonResponseButtonFilterSecond3();
      this.tutorial_grade_up_root.SetNonResponseButtonFilterSecond4();
      this.tutorial_grade_up_root.SetNonResponseButtonFilterSecondExit();

      _enumerator_wait_trigger = wait_trigger();
      while (_enumerator_wait_trigger.MoveNext())
      {
          yield return null;
      }

      // After the pick, the responder and callback are removed before the panel is hidden, as in
      // the earlier waits.
      this.tutorial_grade_up_root.SetNonResponseButtonFilterSecond2();
      this.tutorial_grade_up_root.SetCallbackFilterSecond2(null);
      this.tutorial_grade_up_root.SetActiveItemCategoryFilterSecond(false);

      // Category2 now shows the LongBlade label and drops the grey from the start: a white image
      // with text color (60, 40, 35).
      this.tutorial_grade_up_root.SetTextButtonCategory2(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.LongBlade));

      this.tutorial_grade_up_root.SetImageColorButtonCategory2(new Color32(255, 255, 255, 255));
      this.tutorial_grade_up_root.SetTextColorButtonCategory2(new Color32(60, 40, 35, 255));


      // ItemList1 is hidden as well, after lists 2 and 3 were hidden earlier.
      this.tutorial_grade_up_root.SetActiveItemList1(false);
      this.tutorial_grade_up_root.SetActiveArrow(false);

      this.tutorial_grade_up_root.SetLineData(-500f, 124f, 800f, 120f);

      this.tutorial_grade_up_root.SetActiveTapCollision(true);

      this.tutorial_grade_up_root.SetActiveTalk(true);

       _enumerator_talk = talk(TutorialGradeUpTextData.GetText(5));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }
      // Arrow is shown at (-870, 200) and the talk phase closes before the Item0 wait.
      this.tutorial_grade_up_root.SetActiveArrow(true);
      this.tutorial_grade_up_root.SetArrowPosition(-870f, 200f);
      this.tutorial_grade_up_root.SetActiveTalk(false);
      this.tutorial_grade_up_root.SetActiveTapCollision(false);

      // Item0 was set unresponsive at the first wait and is made responsive only for this step.
      this.tutorial_grade_up_root.SetResponseButtonItem0();
      this.tutorial_grade_up_root.SetCallbackItem0(() =>
      {
          is_wait_trigger = false;
      });

      _enumerator_wait_trigger = wait_trigger();

      while (_enumerator_wait_trigger.MoveNext())
      {
          yield return null;
      }
      this.tutorial_grade_up_root.SetActiveArrow(false);
  
      this.tutorial_grade_up_root.SetCallbackItem0(null);

      this.tutorial_grade_up_root.SetNonResponseButtonItem0();



      //---------------------説明-------------------- 

      this.tutorial_grade_up_root.SetActiveDetails(true);

        // Item name comes from the Blades category table with a fixed ID; the recipe step later
        // uses a different ID from the same table.
        this.tutorial_grade_up_root.SetTextDetailItemName(TextDataManager.Instance.GetCategorizeTextData(   WordsAndTextCategory.Blades,137));
        this.tutorial_grade_up_root.SetActiveDetailsParameter(true);
        this.tutorial_grade_up_root.SetActiveDetailsTargetList(false);
        this.tutorial_grade_up_root.SetActiveDetailsRecipe(false);

        this.tutorial_grade_up_root.SetTextButtonDetails0(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.GradeUpTarget));
        this.tutorial_grade_up_root.SetTextButtonOk(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Decide));

        // All four details buttons start unresponsive; Details0 gets the destination color and
        // Details1 the forced selection.
        this.tutorial_grade_up_root.SetNonResponseButtonDetails0();
        this.tutorial_grade_up_root.SetNonResponseButtonDetails1();
        this.tutorial_grade_up_root.SetNonResponseButtonDetails2();
        this.tutorial_grade_up_root.SetNonResponseButtonOk();

        this.tutorial_grade_up_root.SetDestinationColorDetails0();
        this.tutorial_grade_up_root.SetForceSelectDetails1();
      
        this.tutorial_grade_up_root.SetActiveLine(true);

        this.tutorial_grade_up_root.SetLineData(444f, 10f, 910f, 790f);

        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(6));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }
   
        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);


        this.tutorial_grade_up_root.SetActiveArrow(true);
        this.tutorial_grade_up_root.SetArrowPosition(32f, -260f);
        this.tutorial_grade_up_root.SetLineData(152f, -330f, 290f, 90f);

        // Details0 is the button awaited in this step.
        this.tutorial_grade_up_root.SetResponseButtonDetails0();
        this.tutorial_grade_up_root.SetCallbackDetails0(() =>
        {
            is_wait_trigger = false;
        });

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetNonResponseButtonDetails0();
        this.tutorial_grade_up_root.SetCallbackDetails0(null);

        // After Details0 is pressed the two tabs swap roles: Details0 becomes force-selected and
        // Details1 takes the destination color, and the view then switches from the parameter
        // panel to the target list.
        this.tutorial_grade_up_root.SetForceSelectDetails0();
        this.tutorial_grade_up_root.SetNonResponseButtonDetails1();
        this.tutorial_grade_up_root.SetDestinationColorDetails1();


        //------------------説明------------------ 

        this.tutorial_grade_up_root.SetActiveArrow(false);
        this.tutorial_grade_up_root.SetActiveDetailsParameter(false);
        this.tutorial_grade_up_root.SetActiveDetailsTargetList(true);
        this.tutorial_grade_up_root.SetActiveDetailsRecipe(false);

        this.tutorial_grade_up_root.SetLineData(412f, 222f, 804f, 134f);

        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(7));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        // Texts 7 and 8 run back to back with the talk panel kept active between them.
        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(8));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);
        this.tutorial_grade_up_root.SetActiveArrow(true);
        this.tutorial_grade_up_root.SetArrowPosition(550f, -376f);
        this.tutorial_grade_up_root.SetLineData(698f, -460f, 400f, 106f);

        // Ok is the awaited button here; after its press the category buttons, item list and
        // details are replaced by the arms base and target list.
        this.tutorial_grade_up_root.SetResponseButtonOk();
        this.tutorial_grade_up_root.SetCallbackOk(() =>
        {
            is_wait_trigger = false;
        });

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveArrow(false);

        this.tutorial_grade_up_root.SetActiveCategoryButtons(false);
        this.tutorial_grade_up_root.SetActiveItemList(false);
        this.tutorial_grade_up_root.SetActiveDetails(false);

        this.tutorial_grade_up_root.SetActiveArmsBase(true);
        this.tutorial_grade_up_root.SetActiveTargetList(true);
        this.tutorial_grade_up_root.SetLineData(-500f, 118f, 804f, 132f);
        // Exit's label becomes Back while the target list is shown and returns to Exit near the
        // end of the script.
        this.tutorial_grade_up_root.SetTextButtonExit(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Back));

        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(9));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);
        // Between texts 9 and 10 the talk panel is hidden and shown again around a SetLineData
        // call, moving the line while the tap-driven phase continues.
        this.tutorial_grade_up_root.SetLineData(-500f, 10f, 890f, 824f);
        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(10));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);




        //------------------説明------------------

        this.tutorial_grade_up_root.SetActiveArrow(true);
        this.tutorial_grade_up_root.SetArrowPosition(-870f, 220f);
        // Same line data as set for text 9, with the arrow moved for the Target0 wait.
        this.tutorial_grade_up_root.SetLineData(-500f, 118f, 804f, 132f);

        this.tutorial_grade_up_root.SetResponseButtonTarget0();
        this.tutorial_grade_up_root.SetCallbackTarget0(() =>
        {
            is_wait_trigger = false;
        });

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetNonResponseButtonTarget0();
        this.tutorial_grade_up_root.SetCallbackTarget0(null);
        this.tutorial_grade_up_root.SetActiveArrow(false);

        // Details panel returns in its recipe mode with a second item name, the NeedMaterial label
        // on the first tab, and the Ok label changed to ForgeGradeUp.
        this.tutorial_grade_up_root.SetActiveDetails(true);
        this.tutorial_grade_up_root.SetActiveDetailsParameter(false);
        this.tutorial_grade_up_root.SetActiveDetailsTargetList(false);
        this.tutorial_grade_up_root.SetActiveDetailsRecipe(true);
        this.tutorial_grade_up_root.SetTextDetailItemName(TextDataManager.Instance.GetCategorizeTextData(WordsAndTextCategory.Blades, 132));
        this.tutorial_grade_up_root.SetTextButtonDetails0(TextDataManager.Instance.GetMenuTextData(WordsAndText.MenuTextID.NeedMaterial));
        this.tutorial_grade_up_root.SetTextButtonOk(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.ForgeGradeUp));
        this.tutorial_grade_up_root.SetDestinationColorOk();

        this.tutorial_grade_up_root.SetLineData(444f, 10f, 910f, 790f);

        this.tutorial_grade_up_root.SetActiveTapCollision(true);

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(11));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);
        this.tutorial_grade_up_root.SetActiveArrow(true);
        this.tutorial_grade_up_root.SetArrowPosition(550f, -376f);
        this.tutorial_grade_up_root.SetLineData(698f, -460f, 400f, 106f);

        // Second wait on Ok in the script, this time followed by the grade-up confirmation panel.
        this.tutorial_grade_up_root.SetResponseButtonOk();
        this.tutorial_grade_up_root.SetCallbackOk(() =>
        {
            is_wait_trigger = false;
        });

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetNonResponseButtonOk();
        this.tutorial_grade_up_root.SetCallbackOk(null);



        //-----------------説明------------------

        this.tutorial_grade_up_root.SetActiveConfirmGradeUp(true);

        // In the confirm panel the Ok callback ends the wait, and Cancel is set unresponsive.
        this.tutorial_grade_up_root.SetCallbackConfirmGradeUpOk(() =>
        {
            is_wait_trigger = false;
        });

        this.tutorial_grade_up_root.SetResponseButtonConfirmGradeUpOk();
        this.tutorial_grade_up_root.SetNonResponseButtonConfirmGradeUpCancel();

        this.tutorial_grade_up_root.SetArrowPosition(-400f, -230f);
        this.tutorial_grade_up_root.SetLineData(-250f, -316f, 366f, 106f);
      
        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }
      
        // Arrow, line and confirm panel are hidden before the end panel and its talk.
        this.tutorial_grade_up_root.SetActiveArrow(false);

        this.tutorial_grade_up_root.SetActiveLine(false);
        this.tutorial_grade_up_root.SetActiveConfirmGradeUp(false);


        //-------------------説明------------------
        
        this.tutorial_grade_up_root.SetActiveEndGradeUp(true);
        this.tutorial_grade_up_root.SetActiveTapCollision(true);
        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(12));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(false);
        this.tutorial_grade_up_root.SetActiveTapCollision(false);

        // The end panel is swapped for the result panel, whose Ok callback ends the last button
        // wait.
        this.tutorial_grade_up_root.SetActiveEndGradeUp(false);
        this.tutorial_grade_up_root.SetActiveResultGradeUp(true);

        this.tutorial_grade_up_root.SetActiveArrow(true);
        this.tutorial_grade_up_root.SetActiveLine(true);

        this.tutorial_grade_up_root.SetArrowPosition(-154f, -230f);
        this.tutorial_grade_up_root.SetLineData(0f, -316f, 366f, 106f);
        this.tutorial_grade_up_root.SetActiveResultGradeUp(true);

        this.tutorial_grade_up_root.SetCallbackResultGradeUpOk(() =>
        {
            is_wait_trigger = false;
        });

        _enumerator_wait_trigger = wait_trigger();

        while (_enumerator_wait_trigger.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveArrow(false);
        this.tutorial_grade_up_root.SetActiveLine(false);
        this.tutorial_grade_up_root.SetActiveResultGradeUp(false);

        // The result panel and every grade-up view are closed, Exit gets its label back, and the
        // opening layout with category buttons, tap collision and character image is restored.
        this.tutorial_grade_up_root.SetTextButtonExit(TextDataManager.Instance.GetChoiceText(WordsAndText.ChoiceTextID.Exit));


        this.tutorial_grade_up_root.SetActiveArmsBase(false);
        this.tutorial_grade_up_root.SetActiveTargetList(false);
        this.tutorial_grade_up_root.SetActiveDetails(false);
        this.tutorial_grade_up_root.SetActiveDetailsParameter(false);
        this.tutorial_grade_up_root.SetActiveDetailsTargetList(false);
        this.tutorial_grade_up_root.SetActiveDetailsRecipe(false);

        this.tutorial_grade_up_root.SetActiveCategoryButtons(true);
        this.tutorial_grade_up_root.SetActiveTapCollision(true);
        this.tutorial_grade_up_root.SetActiveTalkCharacterImage(true);

        // Repeats the opening slide, again 70 steps from -1250 to -550, before the closing text
        // 13.
        this.tutorial_grade_up_root.SetPositionTalkCharacterImage(-1250);

        _enumerator_move = wait_move_character_x(-1250, -550, 10);

        while (_enumerator_move.MoveNext())
        {
            yield return null;
        }

        this.tutorial_grade_up_root.SetActiveTalk(true);

        _enumerator_talk = talk(TutorialGradeUpTextData.GetText(13));

        while (_enumerator_talk.MoveNext())
        {
            yield return null;
        }

        // The MoveNext that reaches this returns false, and Update calls Close in that same call.
        yield break;
    }

    /// <summary>
    /// Shows each string in _texts as one page and waits for a tap before moving on; the last page
    /// also waits, so the iterator ends only on the pump after the final tap. An empty array shows
    /// nothing and finishes on the first MoveNext without waiting.
    /// </summary>
    private IEnumerator talk(string[] _texts)
    {
        int _index = 0;

        while (_index < _texts.Length)
        {
            this.tutorial_grade_up_root.SetTextTalk(_texts[_index]);

            // The index moves on before the wait, so once the last page's tap clears is_wait_tap
            // the loop condition fails and the iterator ends.
            _index++;

            // Setting the flag after the text is shown means a tap that cleared it earlier cannot
            // skip this page.
            this.is_wait_tap = true;

            while (this.is_wait_tap)
            {
                yield return null;
            }
        }

        yield break;
    }

    /// <summary>
    /// Waits until a registered button callback clears is_wait_trigger. The flag is set when the
    /// iterator is first pumped rather than when it is created.
    /// </summary>
    private IEnumerator wait_trigger()
    {
        this.is_wait_trigger = true;

        while (this.is_wait_trigger)
        {
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Moves the character image's x from _start_x toward _goal_x by _speed per frame, clamping the
    /// last step so it never passes the goal. Example: from -1250 to -550 at 10 it sets -1240
    /// through -560 over 69 frames, then on the 70th pump clamps to -550. At speed 300 it sets -950
    /// and -650, then -350 would pass -550 and is clamped to -550.
    /// </summary>
    private IEnumerator wait_move_character_x(int _start_x, int _goal_x, int _speed)
    {
        int _current_x = _start_x;

        // Direction is chosen by comparing start and goal; equal values take the else branch,
        // whose loop never runs, so only the final position call happens and the first MoveNext
        // returns false.
        if(_start_x < _goal_x)
        {
            while (_current_x < _goal_x) 
            {
                _current_x += _speed;

                // On the step that reaches or passes the goal nothing is yielded; the loop breaks
                // and the clamped value is set after it, in the same pump.
                if (_current_x >= _goal_x)
                {
                    _current_x = _goal_x;
                    break;
                }

                this.tutorial_grade_up_root.SetPositionTalkCharacterImage(_current_x);

                yield return null;
            }
        }
        else
        {
            while (_current_x > _goal_x)
            {
                _current_x -= _speed;

                if (_current_x <= _goal_x)
                {
                    _current_x = _goal_x;
                    break;
                }

                this.tutorial_grade_up_root.SetPositionTalkCharacterImage(_current_x);

                yield return null;
            }
        }

        // This final set covers the clamped break in either direction and the case where start
        // equals goal.
        this.tutorial_grade_up_root.SetPositionTalkCharacterImage(_current_x);
      
        yield break;
    }
}
