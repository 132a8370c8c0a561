/*
 * Draws a button from one horizontal strip of equally wide frames, picking the frame from the
 * mouse state, and clips the control to a shape taken from a mask. The mouse overrides keep
 * _status at 0, 1 or 2 and invalidate only when it changes; OnPaint then copies the matching
 * frame. Size and NumButtonState must be set before SetRegion, since both the frame slicing and
 * the outline are computed from Width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace TransButton
{
    public class TransButton : Button
    {
        /// <summary>
        /// Strip of frames side by side, frame i starting at x = Width * i; it must be supplied
        /// through SetBitmap before the first paint, since OnPaint reads its Width.
        /// </summary>
        Bitmap _btn_bm    = null;
        int _btnCmd = 0;
        int _status = 0; // 0: mouse outside
        // 1: mouse inside
        // 2: mouse down
        // 3: selected, while StaySelectedType is 1
        int _numButtonState = 3;
        /// <summary>
        /// 1 keeps the button on its selected frame (3) whatever the mouse does; 0 is the normal
        /// behaviour.
        /// </summary>
        int _staySelected = 0;
        /// <summary>
        /// Added to the destination point of every drawn frame.
        /// </summary>
        Point _AdjustIP = new Point(0, 0);

        #region Get / Set Methods
        
        public void SetBitmap(Bitmap bitmap)
        {
            _btn_bm = bitmap;
        }

        public int BtnCmd
        {
            get { return _btnCmd; }
            set {  _btnCmd = value; } 
        }         
        /// <summary>
        /// Number of frames in the strip, 3 (one a mouse state) until set; OnPaint draws a state's
        /// frame only when this count covers it, and SetRegion scans this many slices.
        /// </summary>
        public int NumButtonState
        {
            get { return _numButtonState; }
            set { this._numButtonState = value; base.Invalidate(); }
        }

        public int StaySelectedType
        {
            get { return _staySelected; }
            set { _staySelected = value; this._status = (value == 1) ? 3 : 0; base.Invalidate(); }
        }

        public Point AdjustImageLocation
        {
            set { this._AdjustIP = value; base.Invalidate(); }
            get { return _AdjustIP; }
        }
        #endregion

        #region Constructors and Destructor

        public TransButton()
        {
        }



        #endregion

        #region Protected Method

        /// <summary>
        /// Hover (1) applies only while no button is held and the pointer is inside; moving with a
        /// button held, or outside, resets to 0.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {

            base.OnMouseMove(e);
            if (_staySelected == 1)
                return;
            if ((e.Button == MouseButtons.None) 
                           && this.ClientRectangle.Contains(e.Location))
            {
                if (_status != 1)
                {
                    this._status = 1;
                    // Invalidating only on a change avoids a repaint on every mouse move.
                    base.Invalidate();
                }
            }
            else if (this._status != 0)
            {
                this._status = 0;
                base.Invalidate();
            }

        }

        /// <summary>
        /// Leaving the button shows the outside frame (0) again.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (_staySelected == 1)
                return;
            if (this._status != 0)
            {
                this._status = 0;
                base.Invalidate();
            }
        }

        /// <summary>
        /// Only the left button shows the pressed frame.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_staySelected == 1)
                return;
            if (e.Button == MouseButtons.Left)
            {
                if (this._status != 2)
                {
                    this._status = 2;
                    base.Invalidate();
                }
            }

        }

        /// <summary>
        /// Any release returns to hover, whether or not the pointer is still over the button; the
        /// next move corrects it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_staySelected == 1)
                return;
            if (this._status != 1)
            {
                this._status = 1;
                base.Invalidate();
            }
        }

        /// <summary>
        /// The frame index equals _status. A frame is drawn only when the strip has at least
        /// index+1 frames and is wider than the button; otherwise nothing is drawn. With Width 20,
        /// state 2 copies the source slice from x 40 to 59 onto the button at x 0.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
	    {	
       	
            switch (this._status)
     			{
      				case 0:

                        if (_numButtonState >= 1 && _btn_bm.Width > Width)
                        {
                            e.Graphics.DrawImage(_btn_bm, 
                                this._AdjustIP.X, 
                                this._AdjustIP.Y,
                                new Rectangle(0, 0, Width, Height),
                                GraphicsUnit.Pixel);
                        }
		   			break;

     				case 1:
                        if (_numButtonState >= 2 && _btn_bm.Width > Width)
                        {
                            e.Graphics.DrawImage(_btn_bm,
                                this._AdjustIP.X, 
                                this._AdjustIP.Y,
                                new Rectangle(Width * 1, 0, Width, Height),
                                GraphicsUnit.Pixel);
                        }
      	                break;

     				case 2:
                        if (_numButtonState >= 3 && _btn_bm.Width > Width)
                        {
                            e.Graphics.DrawImage(_btn_bm,
                                this._AdjustIP.X, 
                                this._AdjustIP.Y,
                                new Rectangle(Width * 2, 0, Width, Height),
                                GraphicsUnit.Pixel);
                        }
		                break;

     				case 3:
                        if (_numButtonState >= 4 && _btn_bm.Width > Width)
                        {
                            e.Graphics.DrawImage(_btn_bm, 
                                this._AdjustIP.X, 
                                this._AdjustIP.Y,
                                new Rectangle(Width * 3, 0, Width, Height),
                                GraphicsUnit.Pixel);
                        }
       		            break;

                    // Any other status falls back to frame 0.
                    default:

                        if (_numButtonState >= 1 && _btn_bm.Width > Width)
                        {
                            e.Graphics.DrawImage(_btn_bm, 
                                this._AdjustIP.X, 
                                this._AdjustIP.Y,
                                new Rectangle(0, 0, Width, Height),
                                GraphicsUnit.Pixel);
                        }
                        break;

     			}
		}

   		/// <summary>
   		/// Left empty so no background colour is filled behind the frame.
   		/// </summary>
   		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

        #endregion






        /// <summary>
        /// Builds the outline from the mask, sampling the key colour two pixels in from the
        /// bottom-left corner. Each of the NumButtonState slices is scanned for non-key runs, and
        /// every run is shifted back by its slice offset, so all frames overlay into one shape in
        /// client coordinates. With Width 20, a run at x 25 to 29 in slice 1 becomes a rectangle at
        /// x 5, width 5.
        /// </summary>
        public void SetRegion(Bitmap bitmap)
        {
            SetRegion(bitmap, new Point(2, bitmap.Height - 2));
        }

        /// <summary>
        /// The same outline with the key colour sampled at colorkeyPt.
        /// </summary>
        public void SetRegion(Bitmap bitmap, Point colorkeyPt)
        {
            Color keycolor = bitmap.GetPixel(colorkeyPt.X, colorkeyPt.Y);
            
            GraphicsPath gp = new GraphicsPath();
            int start = 0;

            for (int i = 0; i < _numButtonState; i++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    start = Width * i;
                    for (int x = Width * i; x < Width * (i + 1); x++)
                    {

                        if (bitmap.GetPixel(x, y) != keycolor)
                        {
                            start = x;

                            int j = start;
                            for (; j < bitmap.Width; j++)
                            {
                                if (bitmap.GetPixel(j, y) == keycolor)
                                {
                                    break;
                                }

                            }
                            gp.AddRectangle(new Rectangle(start - Width * i, y, j - start, 1));
                            // Continues after the key pixel that ended the run.
                            x = j;
                        }

                    }
                }
            }
            this.Region = new Region(gp);
            gp.Dispose();

        }

    }
}
