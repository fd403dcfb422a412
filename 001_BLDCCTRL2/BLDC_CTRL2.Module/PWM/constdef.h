#ifndef _CONSTDEF_H
#define _CONSTDEF_H

//PWM周期(计数)
#define	PWM_PERIOD			(SYS_FREQ * 1000000 / PWM_OUT_FREQ)
//占空比换算：百分比与千分比
#define	PWM_DUTY_PERCENT(x)		((x) * PWM_PERIOD / 100)
#define	PWM_DUTY_0PERCENT(x)	((x) * PWM_PERIOD / 1000)
//死区(计数)
#define	DEAD_TIME_CNT		(DEAD_TIME_NS * SYS_FREQ / 1000)
//输入PWM无信号判断(ms)
#define	PLSC_TIMEOUT		50
//输入曲线最大值
#define	CURVE_MAX			RESOLUTION

#endif
