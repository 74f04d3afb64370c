/*
 * Draws an image view that can be pinch-zoomed between 1x and 2.5x and dragged once it is zoomed
 * in. OnTouchEvent passes every event to a ScaleGestureDetector, whose listener updates the zoom,
 * and it also follows one active pointer to build up a pan offset. OnDraw applies that offset and
 * the zoom to the canvas before the base view draws the image. The zoom factor is static, so all
 * instances share it, and each new instance resets it to 1.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Java.Lang;

namespace MideRo
{
    class ImageViewExt : ImageView
    {
        private float mPosX;
        private float mPosY;
 
        private float mLastTouchX;
        private float mLastTouchY;
		private float mLastGestureX;
		private float mLastGestureY;
		private ScaleGestureDetector mScaleDetector;
		/// <summary>
		/// Static so the nested listener can reach it. OnScale keeps it within the range 1 to 2.5.
		/// </summary>
		private static float mScaleFactor;

        /// <summary>
        /// -1 means no finger is tracked. Up and Cancel set it back to this value.
        /// </summary>
        private int mActivePointerId = INVALID_POINTER_ID;

        private static int INVALID_POINTER_ID = -1;
 
        private class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener {
            public override bool OnScale(ScaleGestureDetector detector)
			{
				// Multiplied and then clamped. For example, 2.0 times a detector factor of 1.5
				// gives 3.0, which is clamped to 2.5. Shrinking below 1 stops at 1.
				mScaleFactor *= detector.ScaleFactor;
				mScaleFactor = System.Math.Max(1.0f, System.Math.Min(mScaleFactor, 2.5f));
				return true;
			}
        }
        
        public ImageViewExt(Context context) : base(context)
        {
			mScaleDetector = new ScaleGestureDetector (base.Context, new ScaleListener());
            mScaleFactor = 1.0f;
        }

        public ImageViewExt(Context context, IAttributeSet attrs) : base(context, attrs)
        {
			mScaleDetector = new ScaleGestureDetector (base.Context, new ScaleListener());
            mScaleFactor = 1.0f;
        }
 
        public override bool OnTouchEvent(MotionEvent e) 
		{	
			// The detector must see every event first, so that IsInProgress is current for the
			// cases below.
			mScaleDetector.OnTouchEvent(e);
			switch (e.Action & MotionEventActions.Mask)    
			{       		
				case MotionEventActions.Down:
				    if (!mScaleDetector.IsInProgress)
					{        	
						float x = e.GetX();
	                	float y = e.GetY();
				    	mLastTouchX = x;
					    mLastTouchY = y;
					    mActivePointerId = e.GetPointerId(0);
					}
	                break;
				case MotionEventActions.PointerDown:
					if (mScaleDetector.IsInProgress)
					{						
						float gx = mScaleDetector.FocusX;
						float gy = mScaleDetector.FocusY;
						mLastGestureX = gx;
						mLastGestureY = gy;
					}
					break;
				// Panning happens only while zoomed in. At 1x, moves are ignored and mLastTouch is
				// not updated, so the first move after zooming measures from the last Down or
				// pointer change.
				case MotionEventActions.Move:
						if (mScaleFactor > 1.0f)
						{
		                    int pointerIndex = e.FindPointerIndex(mActivePointerId);
		                    float x = e.GetX(pointerIndex);
		                    float y = e.GetY(pointerIndex);

		                    // Only the finger's move since the last event is added; the layout
		                    // margins do not change between moves.
		                    float dx = x - mLastTouchX;
							float dy = y - mLastTouchY;

							// For example, a last touch x of 100 and a new x of 130 give dx 30,
							// which shifts the image 30 pixels to the right.
							mPosX += dx;
		                    mPosY += dy;
							Invalidate();
		                    
		                    mLastTouchX = x;
		                    mLastTouchY = y;      	
						}
						break;
                case MotionEventActions.Up:     
                    mActivePointerId = INVALID_POINTER_ID;
                    break;
                case MotionEventActions.Cancel:     
                    mActivePointerId = INVALID_POINTER_ID;
                    break;
                case MotionEventActions.PointerUp:
                {
                    // The pointer index sits in bits 8 to 15 of the action value.
                    int pointerIndex = ((int)e.Action & 0xff00) >> 8;
					int pointerId = e.GetPointerId(pointerIndex);
					// If the lifted finger was the tracked one, tracking moves to the other of the
					// first two pointers. Its position becomes the new reference, so the next Move
					// does not jump.
					if (pointerId == mActivePointerId) {
					    int newPointerIndex;
						if (pointerIndex == 0) {
						    newPointerIndex = 1;
						} else { 
							newPointerIndex = 0;
						}
						mLastTouchX = e.GetX(newPointerIndex);
						mLastTouchY = e.GetY(newPointerIndex);
						mActivePointerId = e.GetPointerId(newPointerIndex);
					}
					else 
					{							       
						int tempPointerIndex = e.FindPointerIndex(mActivePointerId);
						mLastTouchX = e.GetX(tempPointerIndex);
						mLastTouchY = e.GetY(tempPointerIndex);
					}
					break;
                }
				}
		return true;
        }
   
        protected override void OnDraw(Canvas canvas) 
        {
	        canvas.Save();
	        // The canvas is translated first and then scaled about its center, so the pan offset
	        // is in unscaled screen pixels.
	        canvas.Translate(mPosX, mPosY);
	        if (mScaleDetector.IsInProgress) {
		        canvas.Scale(mScaleFactor, mScaleFactor, (canvas.Width / 2), (canvas.Height / 2));
	        }
	        else { 
	        	canvas.Scale(mScaleFactor, mScaleFactor,  canvas.Width / 2,  canvas.Height / 2);
	        }
	        base.OnDraw(canvas);
	        Console.WriteLine("X is "+mPosX+" Y is "+mPosY);
			Console.WriteLine("Canvas width is "+canvas.Width+"  Canvas height is "+canvas.Height);
	        // Undoes both the translation and the scale, so they do not carry over to later
	        // drawing.
	        canvas.Restore();
        }
    }
}
