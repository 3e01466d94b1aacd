/// <summary>
/// Tracks a cursor over MaxItemNum items and a window of disp_window_size_ items shown from
/// DispStartIndex, keeping the cursor inside the window. Init must run first to set the counts.
/// Next and Prev move the cursor and wrap only when IsLoop is set; CalcDispStartIndex then shifts
/// the window by at most one item. For that reason, assigning CursorIndex steps one item at a time,
/// and the page and scroll methods report whether the cursor or the window moved.
/// </summary>
public class IndexScrollControl
{
    private int cursor_index_;
    private int disp_window_size_;

    public IndexScrollControl()
    {
        Reset();
    }

    //指定カーソル位置
    public int CursorIndex
    {
        get { return cursor_index_; }
        set
        {
            // The target is clamped to 0 through MaxItemNum - 1 first, so the stepping below never
            // wraps. Example with 10 items and a window of 3: setting 5 from 0 takes five Next
            // calls and leaves DispStartIndex at 3.
            int index = value;

            if (index < 0)
            {
                index = 0;
            }
            if (index > MaxItemNum - 1)
            {
                // With no items the target is 0, where the cursor already is.
                index = System.Math.Max(MaxItemNum - 1, 0);
            }

            while (cursor_index_ != index)
            {
                if (cursor_index_ < index)
                {
                    this.Next();
                }
                else
                {
                    this.Prev();
                }
            }
        }
    }
    //ローカルカーソル位置
    public int LocalCursorIndex { get { return this.CursorIndex - this.DispStartIndex; } }

    // ページ送り
    public bool PageNext()
    {
        // ページを操作する上で一旦現在のカーソル位置を記録しておき、移動したかをCheckする。
        int preCursorIndex = this.cursor_index_;

        // On the last item the move goes through Next. It wraps to the top only when IsLoop is set
        // and otherwise returns false.
        if (cursor_index_ == MaxItemNum - 1)
        {
            this.Next();
        }
        else

        {
            // ページ送りのためそのまま表示数ごとカーソル移動
            cursor_index_ += disp_window_size_;
            // Example with 10 items and a window of 3: cursor 4 at start 2 moves to cursor 7 at
            // start 5.
            DispStartIndex += disp_window_size_;

            if (cursor_index_ >= MaxItemNum)
            {
                // 最下段まで移動した
                cursor_index_ = MaxItemNum - 1;
                // From cursor 8 at start 6 the cursor would reach 11, so it stops at 9 and the
                // window shows the last three items.
                DispStartIndex = MaxItemNum - disp_window_size_;
            }
            else if (this.DispStartIndex > MaxItemNum - disp_window_size_)
            {
                // 端数が出た時は最大表示位置を静止
                this.DispStartIndex = MaxItemNum - disp_window_size_;
            }
        }

        return preCursorIndex != cursor_index_;
    }

    public bool PagePrev()
    {
        // ページを操作する上で一旦現在のカーソル位置を記録しておき、移動したかをCheckする。
        int preCursorIndex = this.cursor_index_;

        // On the first item the move goes through Prev, which wraps to the bottom only when IsLoop
        // is set.
        if (preCursorIndex == 0)
        {
            this.Prev();
        }
        else

        {
            // ページ送りのため必ず表示位置とカーソル位置を-表示数分動かす
            cursor_index_ -= disp_window_size_;
            this.DispStartIndex -= disp_window_size_;

            if (cursor_index_ < 0)
            {
                // 最上段まで移動した
                cursor_index_ = 0;
                DispStartIndex = 0;
            }
            else if (DispStartIndex < 0)
            {
                DispStartIndex = 0;
            }
        }

        return preCursorIndex != cursor_index_;
    }

    public bool ScrollNext(int delta_index = 1)
    {
        //先送り時は表示位置を応じて移動
        int startIndex = this.DispStartIndex;
        // Targets the item delta_index below the window. The clamped stepping then drags the
        // window down by that amount and leaves the cursor on the window's bottom row. With start
        // 2, window 3 and delta 1, the cursor becomes 5 and the start becomes 3.
        this.CursorIndex = ((startIndex + disp_window_size_) - 1) + delta_index;

        return startIndex != this.DispStartIndex;
    }

    public bool ScrollPrev(int delta_index = 1)
    {
        //後送り時は表示位置を応じて移動
        int startIndex = this.DispStartIndex;
        // Targets the item delta_index above the window, which leaves the cursor on the window's
        // new top row.
        this.CursorIndex = startIndex - delta_index;

        return startIndex != this.DispStartIndex;
    }

    //表示開始位置
    public int DispStartIndex
    {
        // The setter does not check the value against the cursor or the item count.
        get;
        set;
    }

    //総アイテム数
    public int MaxItemNum
    {
        get;
        // Changed only by Init.
        private set;
    }

    //ループするか
    public bool IsLoop
    {
        get;
        set;
    }

    public bool IsPrev
    {
        get
        {
            // With zero or one item this is always true.
            if (DispStartIndex <= 0 && MaxItemNum > 1)
            {
                return false;
            }
            return true;
        }
    }

    public bool IsNext
    {
        get
        {
            // With 10 items and a window of 3, this is false once DispStartIndex reaches 7.
            if (DispStartIndex >= MaxItemNum - disp_window_size_ && MaxItemNum > 1)
            {
                return false;
            }
            return true;
        }
    }

    //ウィンドウ表示数
    public int DispWindowSize
    {
        get { return disp_window_size_; }
        set
        {
            disp_window_size_ = value;
            // The recalculation moves the window by at most one item toward the cursor.
            this.CalcDispStartIndex();
        }
    }

    //インデックスを次へ
    public bool Next(int delta_index = 1)
    {
        bool result = true;
        //カーソルを移動
        cursor_index_+=delta_index;

        if (cursor_index_ >= MaxItemNum)
        {
            //最大値を超えたのでループの有無
            if (this.IsLoop)
            {
                // Wrapping keeps the overshoot: with 10 items, cursor 9 plus 2 becomes 1.
                cursor_index_= cursor_index_- MaxItemNum;
                DispStartIndex = 0;
            }
            else
            {
                cursor_index_ = MaxItemNum - 1;
                DispStartIndex = MaxItemNum - disp_window_size_;
            }

            // Returns false only when the cursor was clamped at the end without looping.
            result = this.IsLoop;
        }

        //表示範囲計算
        this.CalcDispStartIndex();

        return result;
    }

    //インデックスを前へ
    public bool Prev(int delta_index = 1)
    {
        bool result = true;
        //カーソルを移動
        cursor_index_-=delta_index;

        if (cursor_index_ < 0)
        {
            //最小値を下回ったのでループの有無
            if (this.IsLoop)
            {
                cursor_index_= cursor_index_ + MaxItemNum;
                // Wrapping to the bottom places the window on the last items.
                DispStartIndex = MaxItemNum - disp_window_size_;
            }
            else
            {
                cursor_index_ = 0;
                DispStartIndex = 0;
            }
            result = this.IsLoop;
        }

        //表示範囲計算
        this.CalcDispStartIndex();

        return result;
    }

    //リセット
    public void Reset()
    {
        cursor_index_ = 0;
        this.DispStartIndex = 0;
        // Turns looping off but keeps the item count and window size, so set IsLoop after Init.
        this.IsLoop = false;
    }

    // 最大数と表示数を指定して初期化
    public void Init(int maxItemNum, int disp_window_size)
    {
        if (disp_window_size > maxItemNum)
        {
            // A window larger than the list is cut to the item count, so Init(2, 5) shows two
            // items.
            disp_window_size = maxItemNum;
        }

        MaxItemNum = maxItemNum;
        disp_window_size_ = disp_window_size;
        this.Reset();
    }

    //表示開始位置を再計算
    private void CalcDispStartIndex()
    {
        if(this.DispStartIndex> cursor_index_)
        {
            // The cursor moved above the window, so the window now starts at the cursor.
            this.DispStartIndex = cursor_index_;
        }
        else if(cursor_index_ - this.DispStartIndex >= disp_window_size_)
        {
            // Only one step is taken, which keeps the cursor visible after a single-item move.
            this.DispStartIndex++;
        }
    }
}
