// Stand-in for ComponentOne's C1.WPF.C1NumericBox: a text box for a number. Value is held
// between Minimum and Maximum and shown with Format; typed text becomes the Value on Enter or
// when the box loses the keyboard focus (text that is no number is put back), and every change
// of Value raises ValueChanged with the old and new value.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF
{
    public class C1NumericBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double), typeof(C1NumericBox),
            new PropertyMetadata(0.0, OnValueChanged, CoerceToRange));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(double), typeof(C1NumericBox),
            new PropertyMetadata(double.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(double), typeof(C1NumericBox),
            new PropertyMetadata(double.MaxValue, OnRangeChanged));

        private string format;

        public C1NumericBox()
        {
            ShowValue();
        }

        public event EventHandler<PropertyChangedEventArgs<double>> ValueChanged;

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>A .NET numeric format string ("0" shows whole numbers); null shows the plain number.</summary>
        public string Format
        {
            get { return format; }
            set
            {
                format = value;
                ShowValue();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            CommitText();
            base.OnLostKeyboardFocus(e);
        }

        private static object CoerceToRange(DependencyObject d, object baseValue)
        {
            C1NumericBox box = (C1NumericBox)d;
            return Math.Max(box.Minimum, Math.Min(box.Maximum, (double)baseValue));
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1NumericBox box = (C1NumericBox)d;
            box.ShowValue();
            EventHandler<PropertyChangedEventArgs<double>> handler = box.ValueChanged;
            if (handler != null)
            {
                handler(box, new PropertyChangedEventArgs<double>((double)e.OldValue, (double)e.NewValue));
            }
        }

        private string FormatValue(double value)
        {
            return value.ToString(format, CultureInfo.CurrentCulture);
        }

        private void ShowValue()
        {
            Text = FormatValue(Value);
        }

        /// <summary>Takes the typed text as the new Value; text that is no number shows the Value again.</summary>
        private void CommitText()
        {
            if (Text == FormatValue(Value))
            {
                return;
            }
            double typed;
            if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out typed))
            {
                Value = typed;
            }
            ShowValue();
        }
    }
}
