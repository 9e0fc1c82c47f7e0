using UnityEngine;

/// <summary>
/// Counts the text of its UILabel up from the shown value to TargetValue. An int value is shown as
/// a whole number, a float one with one decimal.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class CountupUILabel : MonoBehaviour
{
	[SerializeField]
	private float duration = 0.5f;

	private UILabel label;
	private bool isInteger = true;
	private float shownValue;
	private float startValue;
	private float elapsedTime;
	private bool isCounting;

	public float TargetValue { get; private set; }

	private UILabel Label
	{
		get
		{
			if (label == null)
				label = GetComponent<UILabel>();
			return label;
		}
	}

	public void SetValue(int value, bool start = false)
	{
		ApplyValue(value, true, start);
	}

	public void SetValue(float value, bool start = false)
	{
		ApplyValue(value, false, start);
	}

	/// <summary>
	/// Without start the label keeps showing the value it counts from until StartCountup.
	/// </summary>
	private void ApplyValue(float value, bool integer, bool start)
	{
		TargetValue = value;
		isInteger = integer;
		if (start)
		{
			StartCountup();
		}
		else
		{
			isCounting = false;
			Label.text = Format(shownValue);
		}
	}

	public void StartCountup()
	{
		startValue = shownValue;
		elapsedTime = 0f;
		isCounting = true;
	}

	void Update()
	{
		if (!isCounting)
			return;

		elapsedTime += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsedTime / duration) : 1f;
		shownValue = Mathf.Lerp(startValue, TargetValue, t);
		if (t >= 1f)
		{
			shownValue = TargetValue;
			isCounting = false;
		}
		Label.text = Format(shownValue);
	}

	private string Format(float value)
	{
		if (isInteger)
			return Mathf.RoundToInt(value).ToString();
		return value.ToString("0.0");
	}
}
