/*
 * Classifies the screen as phone or tablet by its physical diagonal, and as the nearest of four
 * aspect ratios; only the ratio is cached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DeviceInfo
{
	private static DeviceAspectRatio _deviceAspectRatio = DeviceAspectRatio.none;

	public static DeviceType DeviceType
	{
		get
		{
			// Inches are pixels over dpi: 1080x1920 at 400 dpi is 2.7 by 4.8, a diagonal near 5.5,
			// hence phone.
			float width = Screen.width / Screen.dpi;
			
			float heigth = Screen.height / Screen.dpi;

			float diag = Mathf.Sqrt(Mathf.Pow(width, 2) + Mathf.Pow(heigth, 2));
			
			if (diag > 6.5f) return global::DeviceType.tablet;
			
			return global::DeviceType.phone;
		}
	}
	
	public static DeviceAspectRatio DeviceAspectRatio
	{
		get
		{
			if (_deviceAspectRatio == global::DeviceAspectRatio.none)
			{
				// Width over height: 1920x1080 gives 1.78, exactly 16x9; 2340x1080 gives 2.17,
				// nearest 2x1; portrait 1080x1920 gives 0.56, nearest 4x3.
				float screenAspect = (float)Screen.width / (float)Screen.height;
				
				List<AspectCoef> layoutCoef = new List<AspectCoef>
				{
					new AspectCoef(global::DeviceAspectRatio.ratio_4x3, Mathf.Abs(screenAspect - 4.0f / 3.0f)),
					new AspectCoef(global::DeviceAspectRatio.ratio_3x2, Mathf.Abs(screenAspect - 3.0f / 2.0f)),
					new AspectCoef(global::DeviceAspectRatio.ratio_16x9, Mathf.Abs(screenAspect - 16.0f / 9.0f)),
					new AspectCoef(global::DeviceAspectRatio.ratio_2x1, Mathf.Abs(screenAspect - 2.0f / 1.0f))
				};
				
				// OrderBy is stable, so on a tie the ratio listed first wins.
				layoutCoef = layoutCoef.OrderBy(a => a.Coef).ToList();
				
				_deviceAspectRatio = layoutCoef[0].Aspect;
			}

			return _deviceAspectRatio;
		}
	}

	private class AspectCoef
	{
		private DeviceAspectRatio _aspect;
		private float _coef;
		
		public AspectCoef(DeviceAspectRatio aspect, float coef)
		{
			_aspect = aspect;
			_coef = coef;
		}

		public DeviceAspectRatio Aspect
		{
			get
			{
				return _aspect;
			}
		}
		
		public float Coef
		{
			get
			{
				return _coef;
			}
		}
	}
}
